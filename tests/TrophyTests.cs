using System.Linq;
using DeviceNotifications;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The trophy slots of the main scene: start, countdown, expiry, open, open early for gold, the win trophy.</summary>
public class TrophyTests
{
	static Profile Player => TestGame.server.GetProfile(BaseProfile.instance.uniqueid);

	static string Text(string path) => TestGame.Find<Text>(path).text;

	static void Tap(string path) => TestGame.commands.Tap(TestGame.Find(path));

	/// <summary>Both clocks move on: the game's (simulated) and the server's.</summary>
	static void Run(float seconds)
	{
		TestGame.server.AdvanceClock((long)(seconds * 1000));
		Engine.Run(seconds);
	}

	/// <summary>Seconds left on a "m:ss" countdown label.</summary>
	static int Left(string path)
	{
		string[] parts = Text(path).Split(':');
		return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
	}

	static void OpenTrophyTab()
	{
		TestGame.Reset();
		Assert.True(TestGame.StartToMainMenu());
		Tap("TrophyToggle");
	}

	/// <summary>The loot popup's "+n" labels.</summary>
	static string[] LootShown() => Engine.AllObjects().Where(go => go.name == "lootCount" && go.activeInHierarchy).Select(go => go.GetComponent<Text>().text).ToArray();

	[Fact]
	public void AStartedSlotCountsDownExpiresAndOpensIntoTheLootItCredits()
	{
		OpenTrophyTab();
		LocalNotification.scheduled.Clear();
		Tap("TrophySlot0");
		Assert.Equal("0:30", Text("startTrophyDialogPopup/timeLabel"));
		Assert.Null(TestGame.Find("startTrophyDialogPopup/costLabel"));
		Tap("startTrophyDialogPopup/confirmButton");
		Assert.Equal(SlotStatus.InProgress, Player.Slot(0).status);
		// Notifications are not allowed yet: no reminder.
		Assert.Empty(LocalNotification.scheduled);

		Run(10);
		Assert.InRange(Left("TrophySlot0/activeTimeLabel"), 19, 20);
		Assert.InRange(TestGame.Find<Slider>("TrophySlot0/slider").value, 0.3f, 0.37f);
		// Away from the app the clock stands, and the seconds away are added once on return.
		Engine.SetFocus(false);
		Run(10);
		Engine.SetFocus(true);
		Run(1.1f);
		Assert.InRange(Left("TrophySlot0/activeTimeLabel"), 8, 10);
		Run(10);
		Assert.Equal("Open", Text("TrophySlot0/timeLabel"));

		PlayerPrefs.SetInt("AllowNotification", 1);
		OpenAndCheckTheLootShown("TrophySlot0");
		Assert.Equal(Player.metal, BaseProfile.instance.metal);
		Assert.All(Player.cards, c => Assert.Equal(c.count, BaseProfile.instance.playersDeck.GetCardCount(c.id)));
		// Slot 0 starts again by itself, with a reminder for its research time.
		Assert.Equal(SlotStatus.InProgress, Player.Slot(0).status);
		Assert.Equal(30, Assert.Single(LocalNotification.scheduled).delaySeconds);

		// The next loot, after the popup was closed, shows only itself.
		Tap("openTrophyPopup/closeButton");
		Run(31);
		OpenAndCheckTheLootShown("TrophySlot0");
	}

	/// <summary>Taps a ready slot: the popup shows what the server credited (cards in the profile's order, then metal).</summary>
	static void OpenAndCheckTheLootShown(string slot)
	{
		int[] counts = Player.cards.Select(c => c.count).ToArray();
		int metal = Player.metal;
		Tap(slot);
		Assert.True(TestGame.Find<OpenTrophyPopup>("openTrophyPopup").isShowing);
		string[] gained = Player.cards.Select((c, i) => c.count - counts[i]).Where(n => n > 0).Select(n => "+" + n).Append("+" + (Player.metal - metal)).ToArray();
		Assert.Equal(gained.OrderBy(x => x), LootShown().OrderBy(x => x));
	}

	[Fact]
	public void WhileOneCountsDownAClosedSlotOffersOnlyTheOpenForTheGoldItShowsAndTakes()
	{
		OpenTrophyTab();
		Tap("TrophySlot2");
		Tap("startTrophyDialogPopup/confirmButton");
		Engine.Run(0.1f);
		Assert.Equal("Waiting", Text("TrophySlot3/timeLabel"));

		// Slot 3 (type 4, 120 s) now offers only the open for gold, at the server's price.
		Tap("TrophySlot3");
		Assert.Equal(SlotStatus.Close, Player.Slot(3).status);
		Assert.Equal("2", Text("startTrophyDialogPopup/costLabel"));
		Assert.Equal(2, GameServer.PayOpenCost(Player.Slot(3), TestGame.server.NowMs));
		// Too little gold: no request.
		BaseProfile.instance.gold = 1;
		int requests = TestGame.server.log.Count;
		Tap("startTrophyDialogPopup/confirmButton");
		Assert.Equal(requests, TestGame.server.log.Count);
		BaseProfile.instance.gold = Player.gold;

		Tap("TrophySlot3");
		Tap("startTrophyDialogPopup/confirmButton");
		Assert.Equal(SlotStatus.Empty, Player.Slot(3).status);
		Assert.Null(TestGame.Find("TrophySlot3"));
		Assert.Equal(Player.gold, BaseProfile.instance.gold);
		// 2 taken, and the type 4 loot's gold (1..4) shown and added.
		Assert.Contains("+" + (Player.gold - 98), LootShown());

		// The running slot: the price of the time left until its end.
		Run(20);
		Tap("TrophySlot2");
		Assert.Equal(GameServer.PayOpenCost(Player.Slot(2), TestGame.server.NowMs).ToString(), Text("startTrophyDialogPopup/costLabel"));
		int gold = Player.gold;
		Tap("startTrophyDialogPopup/confirmButton");
		Assert.Equal(gold - 1, Player.gold);
		Assert.Equal(Player.gold, BaseProfile.instance.gold);
		Assert.Null(TestGame.Find("TrophySlot2"));
	}

	[Fact]
	public void TheWinTrophyShowsWinsAgainstWinsNeededAndOpensWhenEnough()
	{
		OpenTrophyTab();
		Assert.Equal("0/3", Text("TrophySlot1/activeTimeLabel"));
		Player.Slot(1).win = 3;
		SceneManager.LoadScene(Scenes.MainScene);
		Engine.Step();
		Assert.True(Engine.RunUntil(Scenes.LoadingDone, 30f));
		Tap("TrophyToggle");
		Assert.Equal("Open", Text("TrophySlot1/timeLabel"));

		Tap("TrophySlot1");
		Assert.True(TestGame.Find<OpenTrophyPopup>("openTrophyPopup").isShowing);
		Assert.Equal(Player.metal, BaseProfile.instance.metal);
		Assert.Equal(Player.gold, BaseProfile.instance.gold);
		Assert.Equal(0, Player.Slot(1).win);
		Assert.Equal("0/3", Text("TrophySlot1/activeTimeLabel"));
	}
}
