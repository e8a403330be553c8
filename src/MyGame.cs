using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AMUtils;
using UnityEngine.UI;

/// <summary>
/// The battle scene: the local player's army and hand, the field grids, field-to-scene mapping, and
/// the end of the battle.
/// </summary>
public class MyGame : MonoBehaviour
{
	public static MyGame instance;

	public Army army;
	public int playerIndex;
	public int[,] clickCards;
	public int[,] battlefield;
	public Text[] Score;
	public GameObject[] StarPath;
	public GameObject[] kol;
	public CardsManager cManager;
	public Sprite[] polya;
	public Image fiveCard;
	public GameObject tutorialHand;
	public GameObject tutorialText;
	public int tutorCnt;
	public NTSound winSound;
	public NTSound loseSound;
	/// <summary>Player 0's left, right and main tower, then player 1's.</summary>
	public BaseTower[] towers;
	public StarFinishPopup finishPopup;

	private AI ai;
	private bool finished;

	public event Action<int, int, int> UpdateFinishData;

	void Awake()
	{
		instance = this;
		army = PlayerArmy();
		int rows = BattleManager.FIELD_SIZE.r;
		int cols = BattleManager.FIELD_SIZE.c;
		battlefield = new int[rows, cols];
		clickCards = new int[rows, cols];
		for (int y = 0; y < rows; y++)
		{
			for (int x = 0; x < cols; x++)
			{
				bool river = y >= BattleManager.RIVER_FROM && y <= BattleManager.RIVER_TO;
				bool bridge = Mathf.Abs(x - BattleManager.LEFT_BRIDGE.x) <= BattleManager.BRIDGE_HALF || Mathf.Abs(x - BattleManager.RIGHT_BRIDGE.x) <= BattleManager.BRIDGE_HALF;
				battlefield[y, x] = river && !bridge ? 1 : 0;
				clickCards[y, x] = y > BattleManager.RIVER_TO ? 1 : 0;
			}
		}
		foreach (Vector2 tower in TowerPositions())
		{
			for (int y = (int)tower.y - 1; y <= (int)tower.y + 1; y++)
			{
				for (int x = (int)tower.x - 1; x <= (int)tower.x + 1; x++)
				{
					battlefield[y, x] = 1;
				}
			}
		}
	}

	/// <summary>Player 0's army from the profile's deck setup, or a random one where it has none.</summary>
	static Army PlayerArmy()
	{
		Deck deck = BaseProfile.instance.playersDeck;
		List<int> setup = deck == null ? null : deck.setup[BaseProfile.instance.currentSet];
		if (setup == null || setup.Count < 8 || setup.Contains(-1))
		{
			return new Army();
		}
		List<int> levels = setup.ConvertAll(id => Mathf.Max(1, deck.GetCardLevel(id)));
		return new Army(setup, levels);
	}

	static Vector2[] TowerPositions()
	{
		return new[] { BattleManager.PLAYER1_LEFT_TOWER, BattleManager.PLAYER1_RIGHT_TOWER, BattleManager.PLAYER1_MAIN_TOWER,
			BattleManager.PLAYER2_LEFT_TOWER, BattleManager.PLAYER2_RIGHT_TOWER, BattleManager.PLAYER2_MAIN_TOWER };
	}

	/// <summary>The towers join the battle with their army's tower cards (left, right, main); the AI takes player 1.</summary>
	void Start()
	{
		ai = new AI(1, BaseProfile.instance.tutorial ? AI.TUTORIAL_AI : AI.SIMPLE_DEFENSE_AI);
		Vector2[] positions = TowerPositions();
		for (int i = 0; i < towers.Length; i++)
		{
			Army owner = i < 3 ? army : ai.army;
			UnitInfo info = CardsFactory.instance.GetUnitInfo(i / 3, owner.towers[i % 3], positions[i], 1)[0];
			towers[i].transform.position = FieldToScenePosition(info.position);
			info.SetUnit(towers[i]);
			towers[i].unitInfo = info;
			BattleManager.instance.AddUnit(info);
		}
		// The hand shows its four cards and the next one from the start; they are played once CardsManager wires them.
		for (int i = 0; i < cManager.deckCards.Length; i++)
		{
			cManager.deckCards[i].textCard.text = army.cards[i].cost + string.Empty;
			cManager.deckCards[i].selfSprite.sprite = CardInCollectionScript.GetSpriteByID(army.cards[i].id);
		}
		fiveCard.sprite = CardInCollectionScript.GetSpriteByID(army.cards[4].id);
		if (BaseProfile.instance.tutorial)
		{
			foreach (GameObject marker in kol)
			{
				marker.SetActive(true);
			}
			tutorialHand.SetActive(true);
			MoveHand();
		}
	}

	void Update()
	{
		if (!BattleManager.instance.isBattleFinished)
		{
			ai.UpdateMe();
		}
		else if (!finished)
		{
			finished = true;
			FinishBattle();
		}
	}

	/// <summary>
	/// Each side's stars are its crowns, all three for the side that took the other's main tower; more stars win.
	/// The finish popup opens and the result goes to the server, whose answer the popup shows.
	/// </summary>
	void FinishBattle()
	{
		int stars = Stars(playerIndex);
		int stars2 = Stars(1 - playerIndex);
		int success = stars > stars2 ? 1 : stars < stars2 ? -1 : 0;
		cManager.HandleDeck(false);
		finishPopup.Configure(success, stars, stars2);
		if (success == -1)
		{
			BaseProfile.instance.loseGame = true;
		}
		StartCoroutine(ReportResult(success, stars, stars2));
	}

	int Stars(int player)
	{
		bool enemyMainFallen = !BattleManager.instance.HasUnit(towers[3 * (1 - player) + 2].unitInfo);
		return enemyMainFallen ? 3 : Mathf.Min(3, BattleManager.instance.GetPlayerScore(player));
	}

	IEnumerator ReportResult(int success, int stars, int stars2)
	{
		WWWForm form = new WWWForm();
		form.AddField("UID", BaseProfile.instance.uniqueid);
		form.AddField("RESULT", success);
		form.AddField("STARS", stars);
		form.AddField("ENEMY_STARS", stars2);
		WWW request = new WWW(LoginManager.serverURL + "api/method/battle_result", form);
		while (!request.isDone)
		{
			yield return null;
		}
		AMJSONObject answer = LoginManager.StatusAnswer(request);
		if (answer == null)
		{
			Debug.LogWarning("Battle result not taken: " + (request.error ?? request.text));
			yield break;
		}
		if (UpdateFinishData != null)
		{
			UpdateFinishData((int)answer.GetField("rating").n, (int)answer.GetField("rating_delta").n, (int)answer.GetField("trophy").n);
		}
	}

	/// <summary>One scene unit a cell; player 0's half is at the bottom of the screen.</summary>
	public Vector3 FieldToScenePosition(Vector2 fieldPos)
	{
		return new Vector3(fieldPos.x - BattleManager.ROCK.x, BattleManager.ROCK.y - fieldPos.y, 0f);
	}

	public Vector2 SceneToFieldPosition(Vector3 scenePos)
	{
		return new Vector2(scenePos.x + BattleManager.ROCK.x, BattleManager.ROCK.y - scenePos.y);
	}

	/// <summary>The health bar's x-scale: longer for more hp.</summary>
	public float ValueSlider(int hp)
	{
		return Mathf.Clamp(hp / 1000f, 0.5f, 2f);
	}

	/// <summary>The tutorial hand moves from the first card to the field again and again, until a card is pressed.</summary>
	public void MoveHand()
	{
		Vector3 from = cManager.deckCards[0].transform.position;
		Vector3 to = FieldToScenePosition(new Vector2(BattleManager.LEFT_BRIDGE.x, BattleManager.PLAYER1_LEFT_TOWER.y - 3));
		LeanTween.cancel(tutorialHand);
		tutorialHand.transform.position = from;
		LeanTween.value(tutorialHand, k => tutorialHand.transform.position = from + (to - from) * k, 0f, 1f, 1.5f).setOnComplete(MoveHand);
	}
}
