/*
 * Holds one unit's runtime state: its owner, id, the card and level it came from, current hp, and
 * positions. The constructor seeds hp from the card and adds a small random offset. The birth time
 * stays -1 until set from outside, and the Unit object is attached afterwards through SetUnit.
 */
using System;
using UnityEngine;

public class UnitInfo
{
	private int _playerIndex = -1;

	private int _unitId = -1;

	private int _cardId;

	private int _level;

	private CardInfo _cardInfo;

	public Vector2 position;

	/// <summary>
	/// Random jitter with each component between -0.1 and 0.1, drawn once per unit in the
	/// constructor.
	/// </summary>
	public Vector2 deltaPos;

	public Vector2 nextPosition;

	/// <summary>
	/// -1 means no birth time has been assigned yet; CardMove overwrites it for every unit of a
	/// play.
	/// </summary>
	private double _bornGlobalTimeMs = -1.0;

	public int hp;

	private Unit _unit;

	public int playerIndex
	{
		get
		{
			return this._playerIndex;
		}
	}

	public int unitId
	{
		get
		{
			return this._unitId;
		}
	}

	public int cardId
	{
		get
		{
			return this._cardId;
		}
	}

	public int level
	{
		get
		{
			return this._level;
		}
	}

	public double bornGlobalTimeMs
	{
		get
		{
			return this._bornGlobalTimeMs;
		}
		set
		{
			this._bornGlobalTimeMs = value;
		}
	}

	public CardInfo cardInfo
	{
		get
		{
			return this._cardInfo;
		}
	}

	public Unit unit
	{
		get
		{
			return this._unit;
		}
	}

	/// <summary>
	/// Compares the card's class string, so a unit counts as a tower only when its card class is
	/// exactly tower.
	/// </summary>
	public bool IsTower
	{
		get
		{
			return this._cardInfo.cclass == "tower";
		}
	}

	public UnitInfo(int playerIndex, int unitId, CardInfo info, Vector2 position)
	{
		this._playerIndex = playerIndex;
		this._unitId = unitId;
		this._cardId = info.id;
		this._level = info.level;
		this._cardInfo = info;
		this.hp = this._cardInfo.hp;
		this.position = position;
		this.deltaPos = new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.1f, 0.1f));
		// nextPosition starts as a separate copy of the spawn point.
		this.nextPosition = new Vector2(position.x, position.y);
	}

	public void SetUnit(Unit u)
	{
		this._unit = u;
	}
}
