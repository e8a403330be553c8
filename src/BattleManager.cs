using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle: the field, each player's oil and live units, the power-ups in force, the score, and
/// the moves both players make.
/// </summary>
public class BattleManager : MonoBehaviour
{
	public static BattleManager instance;

	// Field cells: x is the column (0-20), y the row (0-28). Player 1 holds the low-y half, player 0
	// the high-y half; the river fills rows 13-15 but for the two bridges, with the rock in its middle.
	public static Vector2 PLAYER1_MAIN_TOWER = new Vector2(10, 26);
	public static Vector2 PLAYER2_MAIN_TOWER = new Vector2(10, 2);
	public static Vector2 PLAYER1_LEFT_TOWER = new Vector2(3, 23);
	public static Vector2 PLAYER1_RIGHT_TOWER = new Vector2(17, 23);
	public static Vector2 PLAYER2_LEFT_TOWER = new Vector2(3, 5);
	public static Vector2 PLAYER2_RIGHT_TOWER = new Vector2(17, 5);
	public static Vector2 LEFT_BRIDGE = new Vector2(3, 14);
	public static Vector2 RIGHT_BRIDGE = new Vector2(17, 14);
	public static Vector2 ROCK = new Vector2(10, 14);
	public static Point FIELD_SIZE = new Point(29, 21);
	public static int FIELD_SCALE = 2;

	// The river's rows and the half width of the bridges and of the rock's island (in cells).
	public const int RIVER_FROM = 13;
	public const int RIVER_TO = 15;
	public const int BRIDGE_HALF = 1;
	public const int ROCK_HALF = 2;
	// A unit on the rock shoots this much farther.
	public const float CENTER_RANGE = 2f;

	public const float MAX_OIL = 10f;
	public float startOil = 5f;
	public float oilPerSecond = 0.5f;
	public float battleTimeMs = 180000f;

	public bool isBattleFinished;
	public PathFinder pf;

	private readonly List<UnitInfo>[] units = { new List<UnitInfo>(), new List<UnitInfo>() };
	private readonly List<CardInfo>[] powerUps = { new List<CardInfo>(), new List<CardInfo>() };
	private float[] oil = new float[2];
	private int[] score = new int[2];
	private int[][] weights;

	void Awake()
	{
		instance = this;
		oil[0] = oil[1] = startOil;
	}

	void Start()
	{
		pf = new PathFinder(FIELD_SIZE.r, FIELD_SIZE.c, MyGame.instance.battlefield, FIELD_SCALE);
		weights = new int[FIELD_SIZE.r * FIELD_SCALE][];
		for (int i = 0; i < weights.Length; i++)
		{
			weights[i] = new int[FIELD_SIZE.c * FIELD_SCALE];
			for (int j = 0; j < weights[i].Length; j++)
			{
				weights[i][j] = 1;
			}
		}
	}

	void Update()
	{
		if (isBattleFinished)
		{
			return;
		}
		for (int p = 0; p < 2; p++)
		{
			oil[p] = Mathf.Min(MAX_OIL, oil[p] + oilPerSecond * Time.deltaTime);
		}
		if (GameTimer.instance.GetBattleTimeMs() >= battleTimeMs)
		{
			isBattleFinished = true;
		}
	}

	public float GetPlayerOil(int playerIndex)
	{
		return oil[playerIndex];
	}

	public bool HasUnit(UnitInfo unit)
	{
		return units[unit.playerIndex].Contains(unit);
	}

	public List<UnitInfo> GetPlayerUnits(int playerIndex)
	{
		return new List<UnitInfo>(units[playerIndex]);
	}

	/// <summary>
	/// The lanes meet behind the river at both ends, so every unit of the player is in reach from
	/// either lane.
	/// </summary>
	public List<UnitInfo> GetPlayerUnits(int playerIndex, int side)
	{
		return GetPlayerUnits(playerIndex);
	}

	public List<UnitInfo> GetPlayerUnitsInArea(int playerIndex, Vector2 center, float radius)
	{
		return units[playerIndex].FindAll(u => Vector2.Distance(u.position, center) <= radius);
	}

	/// <summary>
	/// Types are "ground", "air" and "building"; a "ground" card hits ground units and buildings,
	/// "air" only air, "building" only buildings, "all" everything.
	/// </summary>
	public bool MatchTargetAndType(string target, string type)
	{
		switch (target)
		{
			case "all":
				return true;
			case "ground":
				return type == "ground" || type == "building";
			case "air":
			case "building":
				return type == target;
			default:
				return false;
		}
	}

	public bool IsInCenter(Vector2 pos)
	{
		return Mathf.Abs(pos.x - ROCK.x) <= ROCK_HALF && pos.y >= RIVER_FROM && pos.y < RIVER_TO + 1;
	}

	public float CenterExtraRange(Vector2 pos)
	{
		return IsInCenter(pos) ? CENTER_RANGE : 0f;
	}

	/// <summary>
	/// A position on the rock counts as the rock's middle: the island can't be walked onto, so
	/// units make for it and measure their range to it.
	/// </summary>
	public Vector2 CenterPosCorrection(Vector2 pos)
	{
		return IsInCenter(pos) ? ROCK : pos;
	}

	public List<Vector2> FindPath(Vector2 from, Vector2 to, float radius)
	{
		List<Vector2> path = new List<Vector2>();
		foreach (Point p in pf.FindPath(ToGrid(from), ToGrid(to), radius, weights))
		{
			path.Add(pf.PointToVector2(p));
		}
		return path;
	}

	Point ToGrid(Vector2 pos)
	{
		Point p = pf.Vector2ToPoint(pos);
		p.r = Math.Max(0, Math.Min(p.r, FIELD_SIZE.r * FIELD_SCALE - 1));
		p.c = Math.Max(0, Math.Min(p.c, FIELD_SIZE.c * FIELD_SCALE - 1));
		return p;
	}

	public float AreaFactor(int playerIndex, string country)
	{
		return Factor(playerIndex, country, c => c.area_radius);
	}

	public float DamageFactor(int playerIndex, string country)
	{
		return Factor(playerIndex, country, c => c.damage);
	}

	/// <summary>Multiplies the damage a unit takes: the power-up's armor is the percent it keeps off.</summary>
	public float DefenseFactor(int playerIndex, string country)
	{
		return Factor(playerIndex, country, c => -c.armor);
	}

	/// <summary>Multiplies the reload time: the power-up's hit_speed is the percent it cuts.</summary>
	public float HitSpeedFactor(int playerIndex, string country)
	{
		return Factor(playerIndex, country, c => -c.hit_speed);
	}

	public float RangeFactor(int playerIndex, string country)
	{
		return Factor(playerIndex, country, c => c.range);
	}

	public float SpeedFactor(int playerIndex, string country)
	{
		return Factor(playerIndex, country, c => c.speed);
	}

	/// <summary>
	/// The product of (1 + percent / 100) over the player's running power-ups that a unit of the
	/// country profits from: the power-up's own country, and "universal" units from every one.
	/// </summary>
	float Factor(int playerIndex, string country, Func<CardInfo, float> percent)
	{
		float factor = 1f;
		foreach (CardInfo card in powerUps[playerIndex])
		{
			if (Profits(card, country))
			{
				factor *= 1f + percent(card) / 100f;
			}
		}
		return factor;
	}

	bool Profits(CardInfo powerUp, string country)
	{
		return country == powerUp.country || country == "universal";
	}

	public int GetPowerUpState(UnitInfo unit, string country)
	{
		return powerUps[unit.playerIndex].Exists(c => c.country == country && Profits(c, unit.cardInfo.country)) ? 1 : 0;
	}

	public void StartPowerUp(int playerIndex, CardInfo card)
	{
		powerUps[playerIndex].Add(card);
	}

	public void StopPowerUp(int playerIndex, CardInfo card)
	{
		powerUps[playerIndex].Remove(card);
	}

	public int GetPlayerScore(int playerIndex)
	{
		return score[playerIndex];
	}

	/// <summary>The unit's lane: 0 left of the rock, 1 right of it.</summary>
	public int GetSide(UnitInfo unit)
	{
		return unit.position.x < ROCK.x ? 0 : 1;
	}

	/// <summary>
	/// A fallen tower scores for the other player at once and frees its cells for the paths; the
	/// main tower ends the battle.
	/// </summary>
	public void KillUnit(UnitInfo unit)
	{
		if (!units[unit.playerIndex].Remove(unit) || !unit.IsTower)
		{
			return;
		}
		score[1 - unit.playerIndex]++;
		pf.RefreshField(MyGame.instance.battlefield);
		if (unit.cardInfo.name == "main")
		{
			isBattleFinished = true;
		}
	}

	public void MakeMove(CardMove move)
	{
		MakeMove(move, move.card.cost);
	}

	/// <summary>
	/// Charges the oil given (spawns pass 0) and lets the move's units join; a move the player
	/// can't pay is refused. The other player's unit objects are made here, the local player's by
	/// the callers.
	/// </summary>
	public void MakeMove(CardMove move, int oil)
	{
		int p = move.playerIndex;
		if (this.oil[p] < oil)
		{
			Debug.Log("Player " + p + " has too little oil for " + move.card.name);
			foreach (UnitInfo u in move.units)
			{
				if (u.unit != null)
				{
					Destroy(u.unit.gameObject);
				}
			}
			return;
		}
		this.oil[p] -= oil;
		move.show();
		units[p].AddRange(move.units);
		if (p != MyGame.instance.playerIndex)
		{
			UnitFactory.instance.CreateUnits(move.units);
		}
	}

	/// <summary>A unit that is on the field without a move (the towers) joins the battle.</summary>
	public void AddUnit(UnitInfo unit)
	{
		units[unit.playerIndex].Add(unit);
	}
}
