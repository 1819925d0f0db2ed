/*
 * Builds the menu scene for each test: each button is a 50 by 50 screen rectangle on y 0 to 50,
 * Play at x 0 and each next one 100 further on, up to No at 500. One Frames(1) then runs before
 * any test taps inside a rectangle and compares Take's printed lines.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
	readonly MainMenu menu;
	readonly GameObject exitDialog;

	public MenuTests()
	{
		// The exit dialog is left active, which the press test relies on.
		exitDialog = new GameObject("ExitDialog");
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<AudioSource>();
		menu = new GameObject("MainMenu").AddComponent<MainMenu>(m => {
			m.playButton = Button("Play", 0);
			m.moreappsButton = Button("MoreApps", 100);
			m.feedbackButton = Button("Feedback", 200);
			m.facebook = Button("Facebook", 300);
			m.exitDialog = exitDialog;
			m.exitDialogYesButton = Button("Yes", 400);
			m.exitDialogNoButton = Button("No", 500);
			m.clickSound = new AudioClip { name = "click" };
		});
		// Screen.sleepTimeout is static and outlives a test, so it is zeroed here to show that the
		// menu itself sets NeverSleep.
		Screen.sleepTimeout = 0;
		Frames(1);
	}

	static GameObject Button(string name, float x)
	{
		GameObject button = new GameObject(name);
		button.AddComponent<Collider>().screenRect = new Rect(x, 0, 50, 50);
		return button;
	}

	[Fact]
	public void ATapReleasedOverAButtonRunsItsHandler()
	{
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// (510, 10) falls in No, which hides the dialog; the next tap, (410, 10), is in Yes.
		Tap(510, 10);
		Assert.False(exitDialog.activeSelf);
		Tap(410, 10);
		Assert.Equal("Application quit", Take());
		Tap(310, 10);
		Assert.Equal("Open URL: https://www.facebook.com/examplestudiogames", Take());
		Tap(210, 10);
		Assert.Equal("Java call: com.oas.emailcompose.EmailActivity.instance()\nJava call: com.oas.emailcompose.EmailActivity.sendEmail(\"Garbage Truck Simulator\", \"com.example.garbagetrucksimulator\", \" 1, 1.0 \", \"feedback@mail.example\")", Take());
		Tap(110, 10);
		Assert.Equal("Sound: click\nOpen URL: https://play.google.com/store/apps/developer?id=Example+Studio", Take());
		menu.rateusbutton();
		Assert.Equal("Open URL:  market://details?id=               .", Take());
		Tap(10, 10);
		Assert.Equal("Sound: click\nLevel loaded: Vehicle Selection", Take());
	}

	[Fact]
	public void APressNotReleasedOrATapOverNothingDoesNothing()
	{
		Input.mousePosition = new Vector3(10, 10, 0);
		Input.SetMouseButton(0, true);
		// The button never comes up, so GetMouseButtonUp stays false and no handler runs.
		Frames(2);
		// y 300 is above every 50-high button, so the raycast finds no collider.
		Tap(10, 300);
		Assert.Equal("", Take());
		Assert.True(exitDialog.activeSelf);
	}

	[Fact]
	public void EscapeQuitsAndShowsTheExitDialog()
	{
		exitDialog.SetActive(false);
		Input.SetKey(KeyCode.Escape, true);
		Frames(1);
		Assert.True(exitDialog.activeSelf);
		Assert.Equal("Application quit", Take());
	}
}
