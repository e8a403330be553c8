/// <summary>
/// Card upgrades: copies and metal needed to go from a level to the next, by rarity (the server's
/// table); 0 past the last level. An unknown rarity counts as common.
/// </summary>
public static class Balance
{
	// Index level - 1.
	static readonly int[] commonCount = { 2, 4, 10, 20, 50 };
	static readonly int[] commonCost = { 5, 20, 50, 150, 400 };
	static readonly int[] rareCount = { 2, 4, 10, 20 };
	static readonly int[] rareCost = { 50, 150, 400, 1000 };
	static readonly int[] epicCount = { 2, 4, 10 };
	static readonly int[] epicCost = { 400, 1000, 2000 };

	public static int GetCountToNextLevel(int level, string rarity)
	{
		return Get(level, rarity == "rare" ? rareCount : rarity == "epic" ? epicCount : commonCount);
	}

	public static int GetCostToNextLevel(int level, string rarity)
	{
		return Get(level, rarity == "rare" ? rareCost : rarity == "epic" ? epicCost : commonCost);
	}

	static int Get(int level, int[] table)
	{
		return level >= 1 && level <= table.Length ? table[level - 1] : 0;
	}
}
