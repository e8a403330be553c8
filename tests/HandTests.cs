using System.Linq;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The player's hand, the tutorial battle and the finish popup, in the Game scene as the example builds it.</summary>
public class HandTests
{
	static BattleManager b => BattleManager.instance;
	static MyGame my => MyGame.instance;

	static string Text(string path)
	{
		return TestGame.Find<Text>(path).text;
	}

	/// <summary>From the main menu through its button into the battle (or the tutorial); the hand is wired after its delay.</summary>
	static void StartBattle(string button, float handDelay)
	{
		Assert.True(TestGame.StartToMainMenu());
		TestGame.commands.Tap(TestGame.Find(button));
		Engine.Run(handDelay + 0.1f);
	}

	static int Slot(System.Func<CardInfo, bool> fits)
	{
		return Enumerable.Range(0, 4).First(i => fits(my.army.cards[i]));
	}

	[Fact]
	public void ADraggedCardIsPlayedOnItsHalfAndReturnedFromAForbiddenCellAndASelectedCardIsPlayedByATapOnTheField()
	{
		TestGame.Reset();
		StartBattle("BattleButton", 3f);
		int slot = Slot(c => c.exit_type == 1 && c.cost <= 5);
		clickCards card = my.cManager.deckCards[slot];
		CardInfo played = my.army.cards[slot], next = my.army.cards[4];
		Assert.Equal(played.cost.ToString(), card.textCard.text);
		float oil = b.GetPlayerOil(0);

		TestGame.commands.Drag(card.gameObject, 6, 20);
		Assert.InRange(b.GetPlayerOil(0), oil - played.cost, oil - played.cost + 0.5f);
		Assert.Contains(b.GetPlayerUnits(0), u => u.cardInfo.id == played.id && Vector2.Distance(u.position, new Vector2(6, 20)) < 1.5f && u.unit != null);
		Assert.Same(next, my.army.cards[slot]);
		Assert.Equal(next.cost.ToString(), card.textCard.text);
		Assert.Equal(my.army.cards[4].id.ToString(), my.fiveCard.sprite.name);
		Assert.False(my.cManager.arenaHighlights[0].gameObject.activeSelf);

		// Column 0 is off the field: the card comes back, still selected, and a tap on the field plays it there.
		Engine.Run(8f);
		CardInfo held = my.army.cards[slot];
		oil = b.GetPlayerOil(0);
		int units = b.GetPlayerUnits(0).Count;
		TestGame.commands.Drag(card.gameObject, 0, 20);
		Assert.True(my.cManager.arenaHighlights[0].gameObject.activeSelf);
		Assert.Same(held, my.army.cards[slot]);
		Assert.Equal(units, b.GetPlayerUnits(0).Count);
		Assert.True(card.canvasCard.gameObject.activeSelf);
		TestGame.commands.Run("tap " + my.cManager.name + " 8 18");
		Assert.InRange(b.GetPlayerOil(0), oil - held.cost, oil - held.cost + 0.5f);
		Assert.Contains(b.GetPlayerUnits(0), u => u.cardInfo == held && Vector2.Distance(u.position, new Vector2(8, 18)) < 1.5f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheEndOfTheBattleOpensTheFinishPopupWithTheResultTheStarsAndTheServersAnswer()
	{
		GameServer server = TestGame.Reset();
		StartBattle("BattleButton", 0f);
		Profile p = server.GetProfile(BaseProfile.instance.uniqueid);

		// Player 0's main tower falls: a loss at rating 0 changes nothing ("0", not "-0").
		my.towers[2].MakeDamage(100000, 0);
		Engine.Run(5f);
		Assert.Equal("Defeat", Text("FinishPopup/topPad/FhSt/StatusText"));
		Assert.Equal("0", Text("RwCt/ratingDelta"));
		Assert.True(my.loseSound.audioSource.isPlaying);
		Assert.True(BaseProfile.instance.loseGame);
		Assert.Equal(3, my.finishPopup.starBoard2.stars.Count(s => s.activeSelf));
		Assert.False(my.cManager.DeckObject.activeSelf);

		// Continue reloads the menu through the loading page; a win after an enemy side tower has fallen brings 3 stars.
		TestGame.commands.Tap(TestGame.Find("ContinueButton"));
		Assert.True(Engine.RunUntil(Scenes.LoadingDone, 60f));
		p.Slot(3).status = SlotStatus.Empty;
		// The player picks country 3 in the menu: its flag shows there and in the finish popup.
		TestGame.commands.Tap(TestGame.Find("Countries/country3"));
		Assert.Equal("flag3", TestGame.Find<Image>("countryFlag").sprite.name);
		TestGame.commands.Tap(TestGame.Find("BattleButton"));
		Engine.Step();
		my.towers[3].MakeDamage(100000, 0);
		Engine.Run(1f);
		Assert.Null(TestGame.Find("FinishPopup"));
		my.towers[5].MakeDamage(100000, 0);
		Engine.Run(5f);
		Assert.Equal("Victory", Text("FinishPopup/topPad/FhSt/StatusText"));
		Assert.Equal("+40", Text("RwCt/ratingDelta"));
		Assert.Equal(40, p.rating);
		Assert.Equal("box_2", TestGame.Find<Image>("RwCt/boxImage").sprite.name);
		Assert.Equal("flagLeft3", TestGame.Find<Image>("playerFlag").sprite.name);
		Assert.True(my.winSound.audioSource.isPlaying);
		Assert.Equal(3, my.finishPopup.starBoard.stars.Count(s => s.activeSelf));
		Assert.Equal(0, my.finishPopup.starBoard2.stars.Count(s => s.activeSelf));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheTutorialShowsTheHintsAndItsAIWaitsThirtySecondsAMove()
	{
		TestGame.Reset();
		StartBattle("TutorialButton", 1f);
		Assert.True(BaseProfile.instance.tutorial);
		Assert.All(my.kol, k => Assert.True(k.activeSelf));
		Vector3 hand = my.tutorialHand.transform.position;
		Engine.Run(0.5f);
		Assert.True(my.tutorialHand.activeSelf);
		Assert.NotEqual(hand, my.tutorialHand.transform.position);

		TestGame.commands.Drag(my.cManager.deckCards[Slot(c => c.exit_type == 1 && c.cost <= 5)].gameObject, 6, 20);
		Assert.False(my.tutorialHand.activeSelf);
		Assert.True(my.tutorialText.activeSelf);
		Assert.Equal(1, my.tutorCnt);

		// The tutorial AI plays a card once per 30 s of battle.
		Assert.False(Engine.RunUntil(() => b.GetPlayerUnits(1).Any(u => !u.IsTower), 25f));
		Assert.True(Engine.RunUntil(() => b.GetPlayerUnits(1).Any(u => !u.IsTower), 10f));
	}
}
