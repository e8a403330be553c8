// The host's build of the "Game" scene (the battle, the hand, the tutorial hints, the finish popup) and of the main
// scene's battle and tutorial buttons. Nothing is drawn, so the host also logs what the field would show: every two
// seconds of battle, the oil, the score, the towers and the units.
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
		Button tutorial = Ui<Button>("TutorialButton", canvas);
		Label("Text", tutorial.gameObject, "Tutorial");
		tutorial.onClick.AddListener(canvas.GetComponentInChildren<InterfaceManager>(true).StartTutorialGame);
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
		my.tutorialHand.AddComponent<SpriteRenderer>().sprite = Blank("tutorialHand");
		my.tutorialText = Label("tutorialText", canvas, "Well done! Now back your troops up with another card").gameObject;
		my.tutorialText.SetActive(false);
		my.winSound = Obj("winSound", game).AddComponent<NTSound>();
		my.loseSound = Obj("loseSound", game).AddComponent<NTSound>();
		my.finishPopup = BuildFinishPopup(canvas);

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
			click.selfSprite = card.AddComponent<SpriteRenderer>();
			click.selfCollider2D = card.AddComponent<BoxCollider2D>();
			click.selfCollider2D.enabled = false;
			click.selfParent = hand;
			// The cost is on the card's canvas, hidden while the card is over the field; the load image shades it.
			click.canvasCard = Obj("canvasCard", card).AddComponent<Canvas>();
			click.textCard = Label("textCard", click.canvasCard.gameObject);
			click.load = Ui<Image>("load", card);
			cards.deckCards[i] = click;
		}
		// The deploy zones: [0] the own half (its sprite grows with fallen enemy towers), the others the zones of
		// wider exit types.
		cards.arenaHighlights = new SpriteRenderer[4];
		for (int i = 0; i < cards.arenaHighlights.Length; i++)
		{
			cards.arenaHighlights[i] = Obj("arenaHighlight" + i, field, false).AddComponent<SpriteRenderer>();
			cards.arenaHighlights[i].sprite = Blank("arenaHighlight" + i);
		}
		cards.arenaHighlights[0].sprite = my.polya[0];
	}

	/// <summary>The finish popup, closed until the battle ends: banner, two star rows, lightning, rating pad, continue.</summary>
	static StarFinishPopup BuildFinishPopup(GameObject canvas)
	{
		PopupPanel panel = Panel("FinishPopup", canvas);
		GameObject root = panel.gameObject;
		StarFinishPopup popup = root.AddComponent<StarFinishPopup>();
		popup.panel = panel;
		popup.topPad = Ui<RectTransform>("topPad", root).gameObject;
		popup.FhSt = Ui<FinishSelector>("FhSt", popup.topPad);
		popup.leftPad = Ui<RectTransform>("leftPad", root).gameObject;
		popup.rightPad = Ui<RectTransform>("rightPad", root).gameObject;
		popup.starBoard = StarRow("starBoard", popup.leftPad);
		popup.starBoard2 = StarRow("starBoard2", popup.rightPad);
		popup.playerFlag = Ui<Image>("playerFlag", popup.leftPad);
		popup.enemyFlag = Ui<Image>("enemyFlag", popup.rightPad);
		popup.countryFlagsLeft = Blanks("flagLeft", 10);
		popup.countryFlagsRight = Blanks("flagRight", 10);
		popup.LtCt = Ui<LightningControl>("LtCt", root);
		popup.ratingPad = Ui<RectTransform>("ratingPad", root, false).gameObject;
		popup.RwCt = Ui<RewardControl>("RwCt", popup.ratingPad);
		Prefabs.Fill(popup.FhSt);
		Prefabs.Fill(popup.LtCt);
		Prefabs.Fill(popup.RwCt);
		Button next = Ui<Button>("ContinueButton", root);
		Label("Text", next.gameObject, "Continue");
		next.onClick.AddListener(popup.Continue);
		return popup;
	}

	static StarBoard StarRow(string name, GameObject parent)
	{
		StarBoard board = Ui<StarBoard>(name, parent);
		board.stars = new GameObject[3];
		for (int i = 0; i < board.stars.Length; i++)
		{
			board.stars[i] = Ui<Image>("star" + i, board.gameObject, false).gameObject;
		}
		return board;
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
