/*
 * Opens the shop tab on a fresh game and server, buys rows through the confirm panel, and checks
 * the labels, the client profile and the server's Profile together. Buy taps a tile, then the
 * panel's buy button, and runs half a simulated second so the server round trip and the UI updates
 * end before the checks. The rows used are ShopItem1 (metal for gold), ShopItem3 (a card),
 * ShopItem6 (a trophy) and ShopItem7 (a row the new profile cannot afford). The last test works on
 * ShopBalance alone, with no game running.
 */
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shop: tiles from the shop table, the confirm panel, and buying through the server.</summary>
public class ShopTests
{
	/// <summary>
	/// Returns the server-side profile, which each later purchase changes in place, so it can be
	/// read after every buy.
	/// </summary>
	static Profile OpenShop()
	{
		GameServer server = TestGame.Reset();
		Assert.True(TestGame.StartToMainMenu());
		Tap("ShopToggle");
		return server.GetProfile(BaseProfile.instance.uniqueid);
	}

	static void Tap(string path)
	{
		TestGame.commands.Tap(TestGame.Find(path));
	}

	static void Buy(string tile)
	{
		Tap(tile);
		Tap("ShopConfirmPanel/BuyButton");
		Engine.Run(0.5f);
	}

	static bool Highlighted(string tile)
	{
		// activeSelf ignores the parents, so a tile counts as highlighted even if its panel is
		// hidden.
		return TestGame.Find<ShopItemScript>(tile).animationIcon.activeSelf;
	}

	static string Label(string path)
	{
		return TestGame.Find<Text>(path).text;
	}

	[Fact]
	public void AMetalPackBoughtWithGoldChangesBothBalancesAndTheHighlights()
	{
		Profile p = OpenShop();
		Assert.Equal(new[] { "50", "+500" }, new[] { Label("ShopItem1/costText"), Label("ShopItem1/countText") });
		Assert.Equal("+10", Label("ShopItem6/countText"));
		Assert.True(Highlighted("ShopItem6"));
		Assert.False(Highlighted("ShopItem7"));

		Buy("ShopItem1");
		// The confirm panel stays on the bought pack, showing its count pad and cost, with no card
		// view for a metal pack.
		Assert.Equal(new[] { "+500", "50" }, new[] { Label("MetalCountPad/MetalCountValue"), Label("ShopConfirmPanel/CostValue") });
		Assert.Null(TestGame.Find("ShopConfirmPanel/ItemCard"));
		// 100 gold less the cost of 50 leaves 50, and 500 metal plus the pack's 500 makes 1000.
		Assert.Equal(new[] { 50, 1000 }, new[] { p.gold, p.metal });
		Assert.Equal(new[] { "50", "1000" }, new[] { Label("goldLabel"), Label("metalLabel") });
		// ShopItem7 was not highlighted before; the new balances turn it on.
		Assert.True(Highlighted("ShopItem7"));
		Assert.True(Highlighted("ShopItem1"));
	}

	[Fact]
	public void ACardPurchaseRaisesItsCountAndItsPrice()
	{
		Profile p = OpenShop();
		Buy("ShopItem3");
		// Metal falls from 500 to 480. The next copy's price, 30, shows on both the tile and the
		// open panel.
		Assert.Equal(4, BaseProfile.instance.playersDeck.GetCardCount(1));
		Assert.Equal(480, BaseProfile.instance.metal);
		Assert.Equal(new[] { "30", "30" }, new[] { Label("ShopItem3/costText"), Label("ShopConfirmPanel/CostValue") });
		Assert.NotNull(TestGame.Find("ShopConfirmPanel/ItemCard"));
		Assert.Null(TestGame.Find("ShopConfirmPanel/MetalCountPad"));
		Assert.Equal(p.Card(1).count, BaseProfile.instance.playersDeck.GetCardCount(1));
	}

	[Fact]
	public void APurchaseThePlayerCannotAffordIsRefusedAndALostConnectionShowsTheErrorPopup()
	{
		Profile p = OpenShop();
		AudioSource wrong = NTSound.GetSound("wrong").audioSource;
		// oneShots is a running count, read first so only this refusal is counted.
		int played = wrong.oneShots;
		Buy("ShopItem7");
		Assert.Equal(played + 1, wrong.oneShots);
		// The refusal leaves metal at 500 on both sides and raises no error popup.
		Assert.Equal(new[] { 500, 500 }, new[] { p.metal, BaseProfile.instance.metal });
		Assert.Null(TestGame.Find("ErrorPopup"));

		TestGame.server.Stop();
		// The confirm panel from the refused buy is still open. With the server stopped, the
		// request fails and the error popup appears, with no second "wrong" sound.
		Tap("ShopConfirmPanel/BuyButton");
		Engine.Run(0.5f);
		Assert.NotNull(TestGame.Find("ErrorPopup"));
		Assert.Equal(played + 1, wrong.oneShots);
	}

	[Fact]
	public void ATrophyPurchaseOpensItsLoot()
	{
		Profile p = OpenShop();
		// Counts are summed over all cards, so the 10 loot cards can be checked however they
		// spread.
		int cards = BaseProfile.instance.playersDeck.allAvailableCards.Sum(c => c.count);
		Buy("ShopItem6");
		Assert.Equal("+10", Label("TrophyCountPad/lootCardsLabel"));
		// p.metal is read after the buy, so the client's metal must match the server's whatever
		// metal the loot added.
		Assert.Equal(new[] { 100, p.metal }, new[] { p.gold, BaseProfile.instance.metal });
		Assert.Equal(100, BaseProfile.instance.gold);
		Assert.Equal(cards + 10, BaseProfile.instance.playersDeck.allAvailableCards.Sum(c => c.count));
		OpenTrophyPopup popup = Object.FindObjectOfType<OpenTrophyPopup>();
		Assert.True(popup.isShowing);
		// The loot's metal is credited on top of the 200 left after the row's 300.
		Assert.Contains("+" + (p.metal - 200), popup.lootGrid.GetComponentsInChildren<LootInTrophy>().Select(l => l.lootCount.text));
		Assert.Equal("metal_price", TestGame.Find<Image>("ShopItem6/costIcon").sprite.name);
	}

	[Fact]
	public void AReloadedShopTableGivesTheNewPriceOfTheLastAskedItem()
	{
		// ShopBalance is static, so it is cleared first. The second GetCost must see the reloaded
		// row, not a value kept from the first ask.
		ShopBalance.ClearBalance();
		ShopBalance.AddString(1, "METAL", 50, 500, "GOLD");
		Assert.Equal(50, ShopBalance.GetCost(1));
		ShopBalance.ClearBalance();
		ShopBalance.AddString(1, "METAL", 70, 500, "GOLD");
		Assert.Equal(70, ShopBalance.GetCost(1));
	}
}
