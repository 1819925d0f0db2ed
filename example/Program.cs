// The start: does the engine's part that Unity's player would. It builds each scene's objects as the scene file
// would, runs frames and gives a player's taps and keys; all the rest is the game's scripts and the stand-ins.
// Lines that begin with "==" are the example's own, telling what the screen shows.
using System;
using UnityEngine;
using UnityEngine.UI;

class Program
{
	/// <summary>
	/// Length of each frame in seconds; Engine.Frame sets Time.deltaTime to this times
	/// Time.timeScale, so 0.1 while the game runs and 0 while it is paused.
	/// </summary>
	const float Step = 0.1f;

	static void Main()
	{
		Show("Menu scene");
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<AudioSource>();
		new GameObject("AdMob").AddComponent<GoogleMobileAdsDemoScript>();
		InAppBtn inApp = new GameObject("InAppBilling").AddComponent<InAppBtn>();
		new GameObject("Rating").AddComponent<Rating>();
		GameObject panel = new GameObject("MoreGames");
		panel.AddComponent<Image>();
		MoreGamesForMenu moreGames = panel.AddComponent<MoreGamesForMenu>();
		GameObject exitDialog = new GameObject("ExitDialog");
		// The lambda runs inside AddComponent before Awake and fills the references the scene file
		// would. Each button is an object whose collider covers an 80 by 30 screen rectangle from
		// the given corner.
		MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>(m => {
			m.playButton = Button("Play", 100, 300);
			m.moreappsButton = Button("MoreApps", 100, 250);
			m.feedbackButton = Button("Feedback", 100, 200);
			m.facebook = Button("Facebook", 100, 150);
			m.exitDialog = exitDialog;
			m.exitDialogYesButton = Button("Yes", 300, 100);
			m.exitDialogNoButton = Button("No", 400, 100);
			m.clickSound = new AudioClip { name = "click" };
		});
		// The dialog starts hidden, but only after MainMenu has been added, so MainMenu's Awake
		// and OnEnable still find it active.
		exitDialog.SetActive(false);
		// Two frames: the first sends Start, and a coroutine begun in Start is first advanced only
		// in the second, since a frame advances just the coroutines that were running when it
		// began.
		Frames(0.2f);
		Show("more games list stored: Game1Url " + PlayerPrefs.GetString("Game1Url") + ", CanshowCustomPopup " + PlayerPrefs.GetString("CanshowCustomPopup") + "; CanRate stored: " + PlayerPrefs.GetString("CanRate"));
		Show("more games panel shows " + Icon(panel) + "; 15 s pass");
		Frames(15f);
		Show("more games panel shows " + Icon(panel) + "; the player taps it");
		moreGames.ImageClicked();
		Show("the player taps a buy button");
		// Nothing was paid through OpenIAB.payForTest, so purchaseProduct raises
		// purchaseFailedEvent and nothing is unlocked.
		inApp.PurchaseCall(InAppBtn.SKU_PREMIUM_PACK);
		Show("the player holds Escape");
		// Escape is down for exactly one frame; GetKey reports it only while it is set.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Frame(Step);
		Input.SetKey(KeyCode.Escape, false);
		Show("exit dialog shown: " + exitDialog.activeSelf + "; the player taps No");
		// (410, 110) lies in No's rectangle, 400 to 480 across and 100 to 130 up.
		Tap(410, 110);
		Show("exit dialog shown: " + exitDialog.activeSelf + "; the player taps Feedback");
		// (110, 210) is inside Feedback's rectangle, 100 to 180 by 200 to 230.
		Tap(110, 210);
		Show("the player taps Play");
		Tap(110, 310);

		Show("Level scene, reached from \"" + Application.loadedLevelName + "\", whose scripts are not here");
		GameObject skipDialog = new GameObject("SkipDialog");
		skipDialog.SetActive(false);
		SkipLevelController skip = new GameObject("SkipLevel").AddComponent<SkipLevelController>(s => s.skipLevelDialog = skipDialog);
		GameObject skipButton = new GameObject("SkipButton");
		new GameObject("SkipCash").AddComponent<skipcashbtn>(s => s.skipbtn = skipButton);
		GameObject timer = new GameObject("Timer");
		Text timerText = timer.AddComponent<Text>();
		timer.AddComponent<timeee>(t => t.txt = timerText);
		Camera magnifyCam = new GameObject("MagnifyCam").AddComponent<Camera>();
		new GameObject("Magnifier").AddComponent<magnify>(m => m.MagnifyCam = magnifyCam);
		GameObject joint = new GameObject("Joint");
		joint.AddComponent<AudioSource>();
		joint.AddComponent<NewBehaviourScript>(n => n.jointSound = new AudioClip { name = "joint" });
		Frames(3f);
		Show("timer shows " + timerText.text + "; skip button shown: " + skipButton.activeSelf);
		// Held, not tapped: one frame with the button down and no release. LevelTests expects the
		// viewport at the pointer divided by the 800 by 480 screen, here 200/800 and 120/480, both
		// 0.25.
		Input.mousePosition = new Vector3(200, 120, 0);
		Input.SetMouseButton(0, true);
		Engine.Frame(Step);
		Show("magnifier held at (200, 120): its viewport rect is at (" + magnifyCam.rect.x + ", " + magnifyCam.rect.y + ")");
		Input.SetMouseButton(0, false);
		Engine.Frame(Step);
		Show("a joint's animation event");
		// SendMessage calls a parameterless method of that name, private ones too, on each
		// component of the object that has one.
		joint.SendMessage("soundsssssssssssss");
		Show("the player taps Skip level");
		skip.skipLevelButton();
		Show("time scale " + Time.timeScale + ", dialog shown: " + skipDialog.activeSelf + "; the player taps Yes");
		skip.skipLevelDialogYesButton();
		Show("the player taps No");
		skip.skipLevelDialogNoButton();
		Show("time scale " + Time.timeScale + ", dialog shown: " + skipDialog.activeSelf);

		// Every object not marked by DontDestroyOnLoad is deactivated and removed; a coroutine of
		// a removed object is dropped on the next frame because its object is no longer active.
		Application.LoadLevel("Level End");
		Show("End scene");
		MoreGamesForEnd[] panels = new MoreGamesForEnd[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject endPanel = new GameObject("MoreGames" + (i + 1));
			endPanel.AddComponent<Image>();
			// The lambda runs at once inside AddComponent, so itemNumber is 1, 2 and 3 for
			// MoreGames1 to MoreGames3, each set before that panel's Awake.
			int item = i + 1;
			panels[i] = endPanel.AddComponent<MoreGamesForEnd>(m => m.itemNumber = item);
		}
		Frames(0.2f);
		foreach (MoreGamesForEnd end in panels)
			Show(end.gameObject.name + " shows " + Icon(end.gameObject));
		Show("the player taps MoreGames2");
		panels[1].ImageClicked();
	}

	static GameObject Button(string name, float x, float y)
	{
		GameObject button = new GameObject(name);
		button.AddComponent<Collider>().screenRect = new Rect(x, y, 80, 30);
		return button;
	}

	static void Frames(float seconds)
	{
		// Rounds instead of truncating, so a float quotient just under a whole number still gives
		// the full count of frames.
		for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
			Engine.Frame(Step);
	}

	static void Tap(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.SetMouseButton(0, true);
		Engine.Frame(Step);
		Input.SetMouseButton(0, false);
		// A release is seen only in the frame after it, so this second frame is the one where
		// GetMouseButtonUp is true; Input clears the release at the end of it.
		Engine.Frame(Step);
	}

	static string Icon(GameObject panel)
	{
		Sprite sprite = panel.GetComponent<Image>().overrideSprite;
		// The texture's name is the image URL only when WWW read a PNG of at least 24 bytes;
		// otherwise it stays null and the panel counts as showing no icon.
		return sprite == null || sprite.texture.name == null ? "no icon" : sprite.texture.name + " (" + sprite.texture.width + "x" + sprite.texture.height + ")";
	}

	static void Show(string what)
	{
		Console.WriteLine("== " + what);
	}
}
