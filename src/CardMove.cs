/*
 * Records one card play. The player, card and position come from the first unit in the list, and
 * the spawn moment is the move time plus the card's exit_time. That local time is converted to a
 * global time through GameTimer.instance and stamped onto every unit, so all units of one play
 * share one birth time.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardMove
{
	private int _playerIndex;

	private CardInfo _card;

	private List<UnitInfo> _units;

	private Vector2 _position;

	private float _bornLocalTimeMs;

	private double _bornGlobalTimeMs;

	public int playerIndex
	{
		get
		{
			return this._playerIndex;
		}
	}

	public CardInfo card
	{
		get
		{
			return this._card;
		}
	}

	public List<UnitInfo> units
	{
		get
		{
			return this._units;
		}
	}

	public Vector2 position
	{
		get
		{
			return this._position;
		}
	}

	public double bornGlobalTimeMs
	{
		get
		{
			return this._bornGlobalTimeMs;
		}
	}

	/// <summary>
	/// units must hold at least one element, or indexing [0] throws. For moveTimeMs 3000 and
	/// exit_time 1, _bornLocalTimeMs is 3001.
	/// </summary>
	public CardMove(List<UnitInfo> units, float moveTimeMs)
	{
		this._units = units;
		this._playerIndex = units[0].playerIndex;
		this._card = units[0].cardInfo;
		this._position = units[0].position;
		this._bornLocalTimeMs = moveTimeMs + this.card.exit_time;
		this._bornGlobalTimeMs = GameTimer.instance.GetGlobalTimeByLocalGameTimeMs(this._bornLocalTimeMs);
		for (int i = 0; i < this._units.Count; i++)
		{
			this._units[i].bornGlobalTimeMs = this._bornGlobalTimeMs;
		}
	}

	/// <summary>
	/// Logs the move; the time shown is the local birth time truncated to an int.
	/// </summary>
	public void show()
	{
		Debug.Log("Player " + this._playerIndex + " move: " + this.card.id + "(" + this.card.name + ") cost="
			+ this.card.cost + " to (" + this._position.x + "," + this._position.y + ") at " + (int)this._bornLocalTimeMs);
	}
}
