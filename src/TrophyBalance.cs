using System;

/// <summary>
/// The trophy tiers (the cards each gives, the server's table), and the gold price of opening one
/// early.
/// </summary>
public static class TrophyBalance
{
	public class TrophyBalanceString
	{
		public int tier;
		public int cardsCount;

		public TrophyBalanceString(int tier, int cardsCount)
		{
			this.tier = tier;
			this.cardsCount = cardsCount;
		}
	}

	private static readonly TrophyBalanceString[] _balance = { new TrophyBalanceString(3, 10), new TrophyBalanceString(4, 25) };

	/// <summary>
	/// The row of a tier, or null for an unknown one.
	/// </summary>
	public static TrophyBalanceString GetString(int tier)
	{
		return Array.Find(_balance, x => x.tier == tier);
	}

	/// <summary>
	/// Gold to open a trophy at once, the server's price: one for each minute begun of the time
	/// left until its end time (seconds, on TrophyManager's clock), at least 1.
	/// </summary>
	public static int GetForseOpenCost(long endTime)
	{
		long secondsLeft = endTime - TrophyManager.instance.localTime;
		return (int)Math.Max(1, (secondsLeft + 59) / 60);
	}
}
