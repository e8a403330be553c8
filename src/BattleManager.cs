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

	public static Vector2 PLAYER1_MAIN_TOWER;
	public static Vector2 PLAYER2_MAIN_TOWER;
	public static Vector2 PLAYER1_LEFT_TOWER;
	public static Vector2 PLAYER1_RIGHT_TOWER;
	public static Vector2 PLAYER2_LEFT_TOWER;
	public static Vector2 LEFT_BRIDGE;
	public static Vector2 RIGHT_BRIDGE;
	public static Vector2 ROCK;
	public static Point FIELD_SIZE;
	public static int FIELD_SCALE;

	public bool isBattleFinished;
	public PathFinder pf;

	public float GetPlayerOil(int playerIndex) { throw new NotImplementedException(); }
	public bool HasUnit(UnitInfo unit) { throw new NotImplementedException(); }
	public List<UnitInfo> GetPlayerUnits(int playerIndex) { throw new NotImplementedException(); }
	public List<UnitInfo> GetPlayerUnits(int playerIndex, int side) { throw new NotImplementedException(); }
	public List<UnitInfo> GetPlayerUnitsInArea(int playerIndex, Vector2 center, float radius) { throw new NotImplementedException(); }
	public bool MatchTargetAndType(string target, string type) { throw new NotImplementedException(); }
	public bool IsInCenter(Vector2 pos) { throw new NotImplementedException(); }
	public float CenterExtraRange(Vector2 pos) { throw new NotImplementedException(); }
	public Vector2 CenterPosCorrection(Vector2 pos) { throw new NotImplementedException(); }
	public List<Vector2> FindPath(Vector2 from, Vector2 to, float radius) { throw new NotImplementedException(); }
	public float AreaFactor(int playerIndex, string country) { throw new NotImplementedException(); }
	public float DamageFactor(int playerIndex, string country) { throw new NotImplementedException(); }
	public float DefenseFactor(int playerIndex, string country) { throw new NotImplementedException(); }
	public float HitSpeedFactor(int playerIndex, string country) { throw new NotImplementedException(); }
	public float RangeFactor(int playerIndex, string country) { throw new NotImplementedException(); }
	public float SpeedFactor(int playerIndex, string country) { throw new NotImplementedException(); }
	public int GetPowerUpState(UnitInfo unit, string country) { throw new NotImplementedException(); }
	public void StartPowerUp(int playerIndex, CardInfo card) { throw new NotImplementedException(); }
	public void StopPowerUp(int playerIndex, CardInfo card) { throw new NotImplementedException(); }
	public int GetPlayerScore(int playerIndex) { throw new NotImplementedException(); }
	public int GetSide(UnitInfo unit) { throw new NotImplementedException(); }
	public void KillUnit(UnitInfo unit) { throw new NotImplementedException(); }
	public void MakeMove(CardMove move) { throw new NotImplementedException(); }
	public void MakeMove(CardMove move, int oil) { throw new NotImplementedException(); }
}
