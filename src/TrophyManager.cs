using System;
using UnityEngine;

/// <summary>
/// The trophy slots: their timers, the server-synced clock, and opening a trophy's loot.
/// </summary>
public class TrophyManager : MonoBehaviour
{
	public static TrophyManager instance;

	public event Action everySecond;
	public long localTime;
	public string serverTimeStamp;
	public StartTrophyDialogPopup startTrophyDialogPopup;

	public static string TimeToString(long seconds) { throw new NotImplementedException(); }
	public void OpenTrophyByWWWString(string json) { throw new NotImplementedException(); }
	public void RefreshTimer(string slotId, string endTimeMs) { throw new NotImplementedException(); }
	public void RemoveTimer(string slotId) { throw new NotImplementedException(); }
}
