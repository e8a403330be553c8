using System;

/// <summary>
/// The battle clock (ms since the battle started) and the global clock the units' birth times use.
/// </summary>
public class GameTimer
{
	public static GameTimer instance;

	public float GetBattleTimeMs() { throw new NotImplementedException(); }
	public double GetGlobalTimeMs() { throw new NotImplementedException(); }
	public double GetGlobalTimeByLocalGameTimeMs(float localTimeMs) { throw new NotImplementedException(); }
}
