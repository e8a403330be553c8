using System;

/// <summary>
/// The trophy tiers: cards each gives, and the gold price of opening one early.
/// </summary>
public static class TrophyBalance
{
	public class TrophyBalanceString
	{
		public int cardsCount;
	}

	public static TrophyBalanceString GetString(int tier) { throw new NotImplementedException(); }
	public static int GetForseOpenCost(long endTime) { throw new NotImplementedException(); }
}
