/*
 * Counts how often a card at a given level has been used and serializes that as a JSON object with
 * keys card_id, lvl and hz, the last holding the usage count.
 */
using UnityEngine;

public class CardStat
{
	private int p_id;

	private int p_level;

	private int p_usageCount;

	public int id
	{
		get
		{
			return this.p_id;
		}
	}

	public int level
	{
		get
		{
			return this.p_level;
		}
	}

	public int usageCount
	{
		get
		{
			return this.p_usageCount;
		}
	}

	/// <summary>
	/// Starts a new record with zero uses; the three-argument overload restores a known count.
	/// </summary>
	public CardStat(int _id, int _level)
	{
		this.p_id = _id;
		this.p_level = _level;
		this.p_usageCount = 0;
	}

	public CardStat(int _id, int _level, int _usageCount)
	{
		this.p_id = _id;
		this.p_level = _level;
		this.p_usageCount = _usageCount;
	}

	public void IncUsageCount()
	{
		this.p_usageCount++;
	}

	public AMUtils.AMJSONObject ToJsonObject()
	{
		AMUtils.AMJSONObject json = new AMUtils.AMJSONObject();
		json.AddField("card_id", this.p_id);
		json.AddField("lvl", this.p_level);
		json.AddField("hz", this.p_usageCount);
		return json;
	}
}
