using System.Linq;
using AMEvents.Ad;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu: login and profile load under the loading overlay, profile values, tabs, name, focus.</summary>
public class MainMenuTests
{
	/// <summary>
	/// A missing object or Text component throws a null reference here, so an absent label fails
	/// the test.
	/// </summary>
	static string Label(string name)
	{
		return TestGame.Find<Text>(name).text;
	}

	[Fact]
	public void LoginAndProfileLoadFillTheMenuAndRemoveTheOverlay()
	{
		GameServer server = TestGame.Reset();
		Scenes.Start();
		Assert.True(Engine.RunUntil(() => TestGame.Find("LoadingAtMain") != null, 30f));
		// The slider is taken while loading still runs, so its last value can be read after
		// loading ends, when the overlay is meant to be gone.
		Slider overlaySlider = TestGame.Find<Slider>("LoadingAtMain/progressUpdateSlider");
		Assert.True(Engine.RunUntil(Scenes.LoadingDone, 30f));
		Assert.Equal(1f, overlaySlider.value);
		Assert.True(NTMusic.playing);

		// The server keyed the new profile by the device id sent at login, and the client must
		// hold the same uid.
		Profile p = server.GetProfileOfDevice(LoginManager.deviceID);
		Assert.Equal(p.uid, BaseProfile.instance.uniqueid);
		// The five labels are compared as one array, so a failure shows all of them at once.
		Assert.Equal(new[] { "100", "500", "1", "0/20", "0" }, new[] { Label("goldLabel"), Label("metalLabel"), Label("levelLabel"), Label("expLabel"), Label("ratingLabel") });
		Assert.Equal(p.name, TestGame.Find<InputField>("playerName").text);
		Assert.Equal(p.cards.Count, BaseProfile.instance.playersDeck.allAvailableCards.Count);
		Assert.Equal("TROPHY3", ShopBalance.GetType(6));
		Assert.Equal(4, ProfileManager.instance.trophySlots.list.Count);

		// The next load: exp 75 is level 3 with 5 of 100; a setup saved on the device wins over the server's.
		p.exp = 75;
		// These edits go straight to the server-side Profile, so only a reload brings them to the
		// client.
		p.gold = 7;
		PlayerPrefsX.SetIntArray("playerSetup_0", new[] { 8, 7, 6, 5, 4, 3, 2, 1 });
		// Unity applies LoadScene on the next frame, so one step runs before the wait; LoadingDone
		// then refers to the new load and not the finished one.
		SceneManager.LoadScene(Scenes.MainScene);
		Engine.Step();
		Assert.True(Engine.RunUntil(Scenes.LoadingDone, 30f));
		Assert.Equal(new[] { "7", "3", "5/100" }, new[] { Label("goldLabel"), Label("levelLabel"), Label("expLabel") });
		Deck deck = BaseProfile.instance.playersDeck;
		Assert.Equal(new[] { 8, 7, 6, 5, 4, 3, 2, 1 }, deck.setup[0].ToArray());
		// No device copy exists for setup 1, so it comes from the server.
		Assert.Equal(p.setups[1], deck.setup[1].ToArray());
	}

	[Fact]
	public void ATabOpensItsPanelAndClosesThePreviousOneAndTheMainToggleClosesIt()
	{
		TestGame.Reset();
		Assert.True(TestGame.StartToMainMenu());
		InterfaceManager menu = Object.FindObjectOfType<InterfaceManager>();
		// Interstitial.shown is a running count; it is read here so only this test's ads are
		// counted.
		int ads = Interstitial.shown;
		TestGame.commands.Tap(TestGame.Find("ShopToggle"));
		Assert.True(menu.panels[0].isShowing);
		TestGame.commands.Tap(TestGame.Find("GarageToggle"));
		Assert.True(menu.panels[1].isShowing);
		Assert.False(menu.panels[0].isShowing);
		// One interstitial over the two tab taps, and one more when the main toggle closes the
		// panel.
		Assert.Equal(ads + 1, Interstitial.shown);
		TestGame.commands.Tap(TestGame.Find("MainToggle"));
		Assert.DoesNotContain(menu.panels, panel => panel.isShowing);
		Assert.Equal(ads + 2, Interstitial.shown);
	}

	[Fact]
	public void ABlankNameKeepsTheOldOneAndANewNameIsTrimmedAndStoredByTheServer()
	{
		GameServer server = TestGame.Reset();
		Assert.True(TestGame.StartToMainMenu());
		Profile p = server.GetProfile(BaseProfile.instance.uniqueid);
		string old = p.name;
		InputField field = TestGame.Find<InputField>("playerName");
		field.text = "   ";
		// Invoking onEndEdit does what leaving the field would do.
		field.onEndEdit.Invoke(field.text);
		Assert.Equal(old, field.text);
		Assert.Equal(old, BaseProfile.instance.playerName);

		// The typed text keeps its leading and trailing spaces. The trimmed name must be on the
		// server profile by the time the command returns.
		TestGame.commands.Run("type playerName   Ivan ");
		Assert.Equal("Ivan", field.text);
		Assert.Equal("Ivan", p.name);
	}

	[Fact]
	public void ReturningAfterMoreThan120SecondsReloadsTheScene()
	{
		GameServer server = TestGame.Reset();
		Assert.True(TestGame.StartToMainMenu());
		InterfaceManager before = Object.FindObjectOfType<InterfaceManager>();
		// Focus is lost for 121 simulated seconds, past the 120-second limit. Regaining focus and
		// one step start the reload.
		Engine.SetFocus(false);
		Engine.Run(121f);
		Engine.SetFocus(true);
		Engine.Step();
		// Unity's overloaded == makes a destroyed object equal null, so this shows the old scene
		// is gone.
		Assert.True(before == null);
		Assert.True(Engine.RunUntil(Scenes.LoadingDone, 30f));
		// One login at the first start and one at the reload.
		Assert.Equal(2, server.log.Count(line => line.StartsWith("login ")));
	}
}
