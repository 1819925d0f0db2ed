/*
 * Serves a more-games list and PNG icons through Serve, builds menu and end-screen panels, runs
 * frames and checks what lands in PlayerPrefs, which image URL names each panel's texture and
 * which URL a tap opens. The constructor zeroes both panel classes' static counters, since static
 * fields outlive each test's scene.
 */
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoreGamesTests : SceneTest
{
	const string MenuOwnPage = "https://play.google.com/store/apps/details?id=com.example.offroaddriving";
	const string EndOwnPage = "https://play.google.com/store/apps/details?id=com.example.farmsimulator";

	public MoreGamesTests()
	{
		// currentIcon is private, so it is reached by reflection.
		typeof(MoreGamesForMenu).GetField("currentIcon", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		MoreGamesForEnd.number = 0;
	}

	static string Plist(string entries)
	{
		return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<plist version=\"1.0\">\n<dict>\n" + entries + "</dict>\n</plist>\n";
	}

	static string Entry(string key, string value)
	{
		return "\t<key>" + key + "</key>\n\t<string>" + value + "</string>\n";
	}

	// Slot 3 is the menu game's own page, slot 6 the end screen game's.
	void ServeList(string canShow)
	{
		StringBuilder entries = new StringBuilder();
		// Seven games; slots 3 and 6 point at the two games' own store pages.
		for (int i = 1; i <= 7; i++)
			entries.Append(Entry("Game" + i + "Url", i == 3 ? MenuOwnPage : i == 6 ? EndOwnPage : "https://store.example/g" + i));
		entries.Append(Entry("CanshowCustomPopup", canShow));
		for (int i = 1; i <= 7; i++)
		{
			entries.Append(Entry("Image" + i + "Url", "https://config.example/i" + i + ".png"));
			// A PNG's signature and header: all that the icon's size is read from.
			Serve("i" + i + ".png", new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 64, 0, 0, 0, 64 });
		}
		Serve("moregames.plist", Encoding.UTF8.GetBytes(Plist(entries.ToString())));
	}

	static GameObject MenuPanel()
	{
		GameObject panel = new GameObject("MoreGames");
		panel.AddComponent<Image>();
		panel.AddComponent<MoreGamesForMenu>();
		return panel;
	}

	static MoreGamesForEnd EndPanel(int item)
	{
		GameObject panel = new GameObject("MoreGames" + item);
		panel.AddComponent<Image>();
		return panel.AddComponent<MoreGamesForEnd>(m => m.itemNumber = item);
	}

	static string Icon(Component panel)
	{
		// LoadImageIntoTexture names the texture after its image URL, so this is the URL of the
		// icon shown.
		return panel.GetComponent<Image>().overrideSprite.texture.name;
	}

	[Fact]
	public void MenuPanelTurnsEvery15SecondsAndShowsSlot7ForItsOwnPage()
	{
		ServeList("YES");
		MoreGamesForMenu panel = MenuPanel().GetComponent<MoreGamesForMenu>();
		Frames(1);
		Assert.Equal("https://store.example/g1", PlayerPrefs.GetString("Game1Url"));
		Assert.Equal("https://config.example/i7.png", PlayerPrefs.GetString("Image7Url"));
		// One turn of the panel, from slot 1 to slot 2.
		Frames(15);
		Assert.Equal("https://config.example/i2.png", Icon(panel));
		panel.ImageClicked();
		Assert.EndsWith("Open URL: https://store.example/g2", Take());
		// With timeScale 0, Engine.Frame passes a deltaTime of 0, so these thirty units do not
		// turn the panel.
		Time.timeScale = 0;
		Frames(30);
		Time.timeScale = 1;
		// The next turn reaches slot 3, the menu game's own page, so slot 7's icon and link are
		// expected instead.
		Frames(15);
		Assert.Equal("https://config.example/i7.png", Icon(panel));
		panel.ImageClicked();
		Assert.EndsWith("Open URL: https://store.example/g7", Take());
		Frames(60);
		Assert.Equal("https://config.example/i1.png", Icon(panel));
	}

	[Fact]
	public void EndPanelsTakeTheirSlotOrSlotPlusThreeByTheCountOfPanels()
	{
		ServeList("YES");
		EndPanel(1);
		Frames(2);
		// Engine.Clear empties the scene but not PlayerPrefs, so the list stored during the first
		// panel's frames stays; number is zeroed again, as the constructor does.
		Engine.Clear();
		MoreGamesForEnd.number = 0;
		MoreGamesForEnd first = EndPanel(1), third = EndPanel(3);
		Frames(2);
		// With two panels, item 1 is expected at slot 4 and item 3 at slot 7; a lone item 2 later
		// stays at slot 2.
		Assert.Equal("https://config.example/i4.png", Icon(first));
		Assert.Equal("https://config.example/i7.png", Icon(third));
		third.ImageClicked();
		Assert.Equal("Open URL: https://store.example/g7", Take());
		Engine.Clear();
		MoreGamesForEnd.number = 0;
		MoreGamesForEnd second = EndPanel(2);
		Frames(2);
		Assert.Equal("https://config.example/i2.png", Icon(second));
	}

	[Fact]
	public void PanelsHideWhenTheListSaysNoOrAdsAreRemoved()
	{
		ServeList("NO");
		Assert.True(MenuPanel().activeSelf);
		Assert.True(EndPanel(1).gameObject.activeSelf);
		Frames(2);
		// After two frames the list's NO hides new panels, which were still active when added.
		Assert.False(MenuPanel().activeSelf);
		Assert.False(EndPanel(1).gameObject.activeSelf);
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("RemoveAds", 1);
		// With RemoveAds at 1, panels are already hidden when AddComponent returns, before any
		// frame.
		Assert.False(MenuPanel().activeSelf);
		Assert.False(EndPanel(1).gameObject.activeSelf);
	}

	[Fact]
	public void DragFollowsThePointerAndCrossCloses()
	{
		MoreGamesForMenu panel = MenuPanel().GetComponent<MoreGamesForMenu>();
		Input.mousePosition = new Vector3(120, 80, 0);
		// Drag reads the pointer through Utility.touchPosition, which returns Input.mousePosition.
		panel.Drag();
		Assert.Equal(new Vector3(120, 80, 0), panel.transform.position);
		panel.Cross();
		Assert.False(panel.gameObject.activeSelf);
	}

	[Fact]
	public void AFetchErrorKeepsTheValuesStoredBeforeAndShowsNoIcon()
	{
		PlayerPrefs.SetString("Game1Url", "https://store.example/earlier");
		PlayerPrefs.SetString("CanRate", "1");
		GameObject menu = MenuPanel();
		EndPanel(1);
		new GameObject("Rating").AddComponent<Rating>();
		Frames(2);
		Assert.Equal("https://store.example/earlier", PlayerPrefs.GetString("Game1Url"));
		Assert.Equal("1", PlayerPrefs.GetString("CanRate"));
		Assert.Null(menu.GetComponent<Image>().overrideSprite);
	}

	[Fact]
	public void RatingStoresCanRateWhereverItsIntegerStands()
	{
		Serve("rating.plist", Encoding.UTF8.GetBytes(Plist("\t<key>CanRate</key>\n\t<integer>1</integer>\n")));
		new GameObject("Rating").AddComponent<Rating>();
		Frames(2);
		Assert.Equal("1", PlayerPrefs.GetString("CanRate"));
		// A second list with another entry after the integer; the stored value must follow the
		// integer, now 0.
		Serve("rating.plist", Encoding.UTF8.GetBytes(Plist("\t<key>CanRate</key>\n\t<integer>0</integer>\n" + Entry("Note", "later"))));
		new GameObject("Rating").AddComponent<Rating>();
		Frames(2);
		Assert.Equal("0", PlayerPrefs.GetString("CanRate"));
	}
}
