using System;

/// <summary>
/// Card upgrades: copies and metal needed to go from a level to the next, by rarity.
/// </summary>
public static class Balance
{
	public static int GetCountToNextLevel(int level, string rarity) { throw new NotImplementedException(); }
	public static int GetCostToNextLevel(int level, string rarity) { throw new NotImplementedException(); }
}
