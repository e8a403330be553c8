using System;
using UnityEngine;

/// <summary>
/// The battle clock (ms since the battle started) and the global clock the units' birth times use.
/// </summary>
public class GameTimer : MonoBehaviour
{
	public static GameTimer instance;

	private float startTime;
	private double startGlobalMs;

	void Awake()
	{
		instance = this;
		startTime = Time.time;
		startGlobalMs = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
	}

	public float GetBattleTimeMs()
	{
		return (Time.time - startTime) * 1000f;
	}

	public double GetGlobalTimeMs()
	{
		return GetGlobalTimeByLocalGameTimeMs(GetBattleTimeMs());
	}

	public double GetGlobalTimeByLocalGameTimeMs(float localTimeMs)
	{
		return startGlobalMs + localTimeMs;
	}
}
