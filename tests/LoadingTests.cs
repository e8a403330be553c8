using System.IO;
using System.Reflection;
using AMEvents.Ad;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The loading page: asset and version check, scene download, update panel, connection retry, no-ads offer.</summary>
public class LoadingTests
{
	static bool InMainScene()
	{
		return SceneManager.GetActiveScene().name == Scenes.MainScene;
	}

	/// <summary>Loads the loading page; its slider.</summary>
	static Slider StartPage()
	{
		Scenes.Start();
		Engine.Step();
		return TestGame.Find<Slider>("progressUpdateSlider");
	}

	[Fact]
	public void AnAllowedClientDownloadsTheBundleAndEndsInTheMainSceneAtEightTenths()
	{
		GameServer server = TestGame.Reset();
		Slider slider = StartPage();
		Assert.True(Engine.RunUntil(InMainScene, 30f));
		Assert.Equal(0.8f, slider.value, 3);
		Assert.Contains("GET assets/Android/mainmenu -> 200", string.Join("\n", server.log));
		Assert.Equal(server.AssetsUrl, BaseProfile.instance.lastLoadedAssetBundles);
	}

	[Theory]
	[InlineData("1.1", "market://store")]   // an older client: the store button opens the platform's link
	[InlineData("1.1", "")]                 // no link for the platform: the store button is hidden
	[InlineData("1.0", null)]               // the version passes but the assets folder is missing
	public void ARefusedClientGetsTheUpdatePanel(string serverVersion, string googleUrl)
	{
		ServerSettings settings = new ServerSettings { quiet = true, currentVersion = serverVersion };
		if (googleUrl == null)
		{
			settings.assetsDir = "/nonexistent";
		}
		else
		{
			settings.googleUrl = googleUrl;
		}
		TestGame.Reset(settings);
		StartPage();
		Engine.Run(3f);
		Assert.True(TestGame.Find<PopupPanel>("badVersionPanel").isShowing);
		Assert.False(InMainScene());
		GameObject store = TestGame.Find("storeButton");
		if (googleUrl == "")
		{
			Assert.Null(store);
		}
		else
		{
			TestGame.commands.Tap(store);
			Assert.Equal(googleUrl, Application.lastOpenedURL);
		}
	}

	[Fact]
	public void WithoutAServerTheWifiErrorShowsAndThePageReloadsUntilTheServerAnswers()
	{
		GameServer server = TestGame.Reset();
		server.Stop();
		StartPage();
		Engine.Run(1f);
		Assert.Equal(Localization.GetText("wifi_error"), TestGame.Find<Text>("errorText").text);
		LoadingPageScript first = Object.FindObjectOfType<LoadingPageScript>();
		Engine.Run(4f);
		Assert.True(first == null);
		Assert.NotNull(Object.FindObjectOfType<LoadingPageScript>());

		TestGame.server = new GameServer(server.port, server.settings);
		TestGame.server.Start();
		Assert.True(Engine.RunUntil(Scenes.LoadingDone, 30f));
	}

	[Fact]
	public void TheOffersBuyPressHoldsTheLoadingUntilTheStoreAnswersUnpaid()
	{
		GameServer server = TestGame.Reset();
		// The first load of a run, with the bundle cached from this URL.
		typeof(LoadingPageScript).GetField("launchReported", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		PlayerPrefs.SetString("lastLoadedAssetBundles", server.AssetsUrl);
		StartPage();
		Assert.True(Engine.RunUntil(() => TestGame.Find("noAdsPopup") != null, 10f));
		Engine.Step();
		Text errorText = TestGame.Find<Text>("errorText");
		Assert.Equal(Localization.GetText("applaunch") + " 10...", errorText.text);
		int ads = Interstitial.shown;

		TestGame.commands.Tap(TestGame.Find("buyButton"));
		Engine.Run(IAPButton.answerSeconds - 0.1f);
		Assert.Equal("", errorText.text);   // the countdown has ended: only the purchase holds the loading
		Assert.False(InMainScene());
		Assert.Equal(ads, Interstitial.shown);

		Assert.True(Engine.RunUntil(InMainScene, 10f));
		Assert.Equal(ads + 1, Interstitial.shown);
	}

	[Fact]
	public void QuittingTheStartWhileTheLoadingPageIsUpKeepsTheMusicVolumeInTheFile()
	{
		GameServer server = TestGame.Reset();
		string home = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		TextReader input = System.Console.In;
		string dataHome = System.Environment.GetEnvironmentVariable("XDG_DATA_HOME");
		System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
		System.Console.SetIn(new StringReader("wait 0.1\nquit\n"));
		try
		{
			Assert.Equal(0, Program.Main(new[] { server.Url }));
			Assert.Contains("\"music_volume\":[\"float\",\"0.5\"]", File.ReadAllText(Path.Combine(home, "card-battle-game", "PlayerPrefs.json")));
		}
		finally
		{
			System.Console.SetIn(input);
			System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
			Directory.Delete(home, true);
			TestGame.Reset();
		}
	}
}
