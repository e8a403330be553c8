// The host's build of the "Game" scene (the battle) and of the main scene's battle button. Nothing is drawn, so the
// host also logs what the field would show: every two seconds of battle, the oil, the score, the towers and the units.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void BuildBattleButton(GameObject canvas)
	{
		Button button = Ui<Button>("BattleButton", canvas);
		Label("Text", button.gameObject, "Battle");
		button.onClick.AddListener(button.gameObject.AddComponent<ToTheBattle>().StartBattle);
	}

	static partial void BuildGame()
	{
		Prefabs.Register();
		GameObject game = Root("Game");
		game.AddComponent<GameTimer>();
		game.AddComponent<BattleManager>();
		game.AddComponent<UnitFactory>();
		game.AddComponent<UnitPrefabManager>();
		game.AddComponent<BattleLog>();
		MyGame my = game.AddComponent<MyGame>();

		GameObject field = Root("Field");
		string[] towerNames = { "MyLeftTower", "MyRightTower", "MyMainTower", "EnemyLeftTower", "EnemyRightTower", "EnemyMainTower" };
		my.towers = new BaseTower[towerNames.Length];
		for (int i = 0; i < towerNames.Length; i++)
		{
			GameObject tower = Obj(towerNames[i], field);
			my.towers[i] = i % 3 == 2 ? tower.AddComponent<MainTower>() : tower.AddComponent<BaseTower>();
			Prefabs.Fill(my.towers[i]);
		}
		my.StarPath = new GameObject[5];
		for (int i = 0; i < my.StarPath.Length; i++)
		{
			my.StarPath[i] = Obj("StarPath" + i, field, false);
		}
		my.kol = new GameObject[3];
		for (int i = 0; i < my.kol.Length; i++)
		{
			my.kol[i] = Obj("kol" + i, field, false);
		}
		my.polya = Blanks("polya", 4);

		GameObject canvas = Root("Canvas");
		my.Score = new[] { Label("MyScore", canvas, "0"), Label("EnemyScore", canvas, "0") };
		my.fiveCard = Ui<Image>("fiveCard", canvas);
		my.tutorialHand = Obj("tutorialHand", canvas, false);
		my.tutorialText = Obj("tutorialText", canvas, false);

		// The hand: four cards over the hand panel, below the field (field row 28 is at scene y -14).
		GameObject deck = Root("Deck");
		deck.AddComponent<BoxCollider2D>();
		CardsManager cards = deck.AddComponent<CardsManager>();
		my.cManager = cards;
		cards.DeckObject = Obj("DeckObject", deck);
		SpriteRenderer hand = Obj("Hand", cards.DeckObject).AddComponent<SpriteRenderer>();
		hand.transform.position = new Vector3(0f, -17f, 0f);
		hand.size = new Vector2(21f, 4f);
		cards.deckCards = new clickCards[4];
		for (int i = 0; i < cards.deckCards.Length; i++)
		{
			GameObject card = Obj("card" + i, cards.DeckObject);
			card.transform.position = new Vector3(-6f + 4f * i, -17f, 0f);
			clickCards click = card.AddComponent<clickCards>();
			click.selfCollider2D = card.AddComponent<BoxCollider2D>();
			click.selfCollider2D.enabled = false;
			click.selfParent = hand;
			Prefabs.Fill(click);
			cards.deckCards[i] = click;
		}
		cards.arenaHighlights = new SpriteRenderer[4];
		for (int i = 0; i < cards.arenaHighlights.Length; i++)
		{
			cards.arenaHighlights[i] = Obj("arenaHighlight" + i, field, false).AddComponent<SpriteRenderer>();
		}
	}

	/// <summary>The host's view of the field (nothing is drawn): a line of the battle every two seconds.</summary>
	class BattleLog : MonoBehaviour
	{
		float next;

		void Update()
		{
			if (Time.timeSinceLevelLoad < next || BattleManager.instance == null)
			{
				return;
			}
			next += 2f;
			BattleManager b = BattleManager.instance;
			StringBuilder line = new StringBuilder();
			line.AppendFormat("[field {0:0}s] oil {1:0.0} / {2:0.0}, score {3}:{4}", GameTimer.instance.GetBattleTimeMs() / 1000f,
				b.GetPlayerOil(0), b.GetPlayerOil(1), b.GetPlayerScore(0), b.GetPlayerScore(1));
			for (int p = 0; p < 2; p++)
			{
				line.Append(" | P" + p + ":");
				foreach (UnitInfo u in b.GetPlayerUnits(p))
				{
					line.AppendFormat(u.IsTower ? " {0} {3}hp" : " {0}#{4} ({1:0.0},{2:0.0}) {3}hp", u.cardInfo.name, u.position.x, u.position.y, u.hp, u.unitId);
				}
			}
			if (b.isBattleFinished)
			{
				line.Append(" | battle over");
			}
			Debug.Log(line.ToString());
		}
	}
}
