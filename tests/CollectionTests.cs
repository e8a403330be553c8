using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The card collection: tiles, the card popup, the upgrade through the server, a card put into the army.</summary>
public class CollectionTests
{
	static void Tap(string path)
	{
		TestGame.commands.Tap(TestGame.Find(path));
	}

	static string Label(string path)
	{
		return TestGame.Find<Text>(path).text;
	}

	/// <summary>The main menu with the garage open and card 1's popup shown.</summary>
	static GameServer OpenCard1()
	{
		GameServer server = TestGame.server;
		Assert.True(TestGame.StartToMainMenu());
		Tap("GarageToggle");
		Tap("Card1");
		return server;
	}

	[Fact]
	public void AnUpgradeRaisesTheLevelAndLowersMetalAndCountOnTheTileAndInThePopup()
	{
		TestGame.Reset();
		Profile p = OpenCard1().GetProfile(BaseProfile.instance.uniqueid);
		Assert.Equal(new[] { "1", "3", "3/2" }, new[] { Label("cLevelText"), Label("cCostText"), Label("cCountText") });
		Assert.Equal("160 <color=#A9DA55FF>+16</color>", Label("HealthLabel/fieldValue"));
		Assert.Equal("5", Label("upgradeCostText"));
		Assert.Null(TestGame.Find("LifeTimeLabel"));

		Tap("upgradeBtn");
		Assert.Equal(new[] { 2, 1, 495, 20 }, new[] { p.Card(1).level, p.Card(1).count, p.metal, p.exp });
		Assert.Equal(new[] { 495, 20 }, new[] { BaseProfile.instance.metal, BaseProfile.instance.exp });
		Assert.Equal(new[] { "2", "1/4" }, new[] { Label("Card1/levelText"), Label("Card1/countText") });
		Assert.Equal(new[] { "2", "1/4", "176", "20" }, new[] { Label("cLevelText"), Label("cCountText"), Label("HealthLabel/fieldValue"), Label("upgradeCostText") });
		Assert.False(TestGame.Find<Image>("cUpArrow").enabled);
		Assert.Equal("495", Label("metalLabel"));
		Assert.Empty(Engine.exceptions);

		// The client's table is the server's: what the popup asks for is what update_card takes.
		foreach (string rarity in new[] { "common", "rare", "epic" })
		{
			for (int level = 1; level <= 6; level++)
			{
				Assert.Equal(Tables.CopiesToNextLevel(level, rarity), Balance.GetCountToNextLevel(level, rarity));
				Assert.Equal(Tables.MetalToNextLevel(level, rarity), Balance.GetCostToNextLevel(level, rarity));
			}
		}
	}

	[Fact]
	public void TooLittleMetalOpensTheShopAndARefusalChangesNothingAndABadAnswerOrNoConnectionShowsTheErrorPopup()
	{
		TestGame.Reset();
		GameServer server = OpenCard1();
		Profile p = server.GetProfile(BaseProfile.instance.uniqueid);
		BaseProfile.instance.metal = 4;
		int sent = server.log.Count;
		Tap("upgradeBtn");
		Assert.Equal(sent, server.log.Count);
		Assert.True(TestGame.Find<Toggle>("ShopToggle").isOn);

		BaseProfile.instance.metal = 500;
		Tap("GarageToggle");
		Tap("Card1");
		p.Card(1).count = 0;
		Tap("upgradeBtn");
		Assert.Equal(sent + 1, server.log.Count);
		Assert.Equal(1, BaseProfile.instance.playersDeck.GetCardLevel(1));
		Assert.Equal(new[] { "1", "3/2" }, new[] { Label("Card1/levelText"), Label("Card1/countText") });
		Assert.Null(TestGame.Find("ErrorPopup"));

		// An answer without a status (an asset file), then no server at all.
		LoginManager.serverURL = server.AssetsUrl + "Android/Android?";
		Tap("Card1");
		Tap("upgradeBtn");
		Assert.Equal(Localization.GetText("unknown_error"), Label("ErrorPopup/errorLabel"));
		InfoPopupController.HideErrors();
		LoginManager.serverURL = "http://127.0.0.1:" + GameServer.FreePort() + "/";
		Tap("Card1");
		Tap("upgradeBtn");
		Assert.Equal(Localization.GetText("connection_error"), Label("ErrorPopup/errorLabel"));
		Assert.Equal(new[] { 1, 500 }, new[] { BaseProfile.instance.playersDeck.GetCardLevel(1), BaseProfile.instance.metal });
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void UsePutsTheCardIntoTheChosenSlotOfTheCurrentSetupAndSavesIt()
	{
		TestGame.Reset();
		PlayerPrefsX.SetIntArray("playerSetup_0", new[] { 2, 2, 3, 4, 5, 6, 7, 8 });
		OpenCard1();
		Tap("useBtn");
		Assert.Equal("2", TestGame.Find<Image>("DeckSlot1/image").sprite.name);
		Tap("DeckSlot1");
		int[] setup = { 2, 1, 3, 4, 5, 6, 7, 8 };
		Assert.Equal(setup, BaseProfile.instance.playersDeck.setup[0].ToArray());
		Assert.Equal(setup, new Deck().setup[0].ToArray());
		Assert.Null(TestGame.Find("CardInfoPopup"));
		Assert.Empty(Engine.exceptions);
	}
}
