using System;
using System.Collections.Generic;
using UnityEngine;
using AMUtils;

/// <summary>
/// The trophy slots: their timers, the server-synced clock, and opening a trophy's loot.
/// </summary>
public class TrophyManager : MonoBehaviour
{
	public static TrophyManager instance;

	public List<TrophyObject> slots;
	public StartTrophyDialogPopup startTrophyDialogPopup;
	public OpenTrophyPopup openTrophyPopup;

	/// <summary>
	/// Raised once a second of localTime; the counting slots redraw their countdown on it.
	/// </summary>
	public event Action everySecond;

	/// <summary>
	/// The server's time in whole seconds, advanced by the frames (while the app has focus) and by
	/// the seconds spent away (InterfaceManager).
	/// </summary>
	public long localTime;
	private float secondPart;
	private bool focused = true;
	private string _serverTimeStamp;

	/// <summary>
	/// End time (server ms) of each counting slot, by slot id.
	/// </summary>
	private Dictionary<string, long> timers = new Dictionary<string, long>();

	/// <summary>
	/// The server's time (epoch ms) of its latest answer; setting it puts localTime on it.
	/// </summary>
	public string serverTimeStamp
	{
		get { return _serverTimeStamp; }
		set
		{
			_serverTimeStamp = value;
			long ms = long.Parse(value);
			localTime = ms / 1000;
			secondPart = (ms % 1000) / 1000f;
		}
	}

	void Awake()
	{
		instance = this;
		ProfileManager.instance.LoadingDone += InitSlots;
	}

	void OnDestroy()
	{
		if (ProfileManager.instance != null)
		{
			ProfileManager.instance.LoadingDone -= InitSlots;
		}
	}

	/// <summary>
	/// Sets each slot up from the loaded profile. A counting slot gets its timer; one whose end has
	/// passed (the win trophy always) expires on the next frame.
	/// </summary>
	void InitSlots()
	{
		serverTimeStamp = ProfileManager.instance.serverTime;
		timers.Clear();
		foreach (AMJSONObject s in ProfileManager.instance.trophySlots.list)
		{
			int id = (int)s.GetField("slot_id").n;
			TrophyObject slot = slots.Find(x => x.slotID == id);
			if (slot == null)
			{
				continue;
			}
			string status = s.GetField("STATUS").str;
			slot.InitObject(id, s.GetField("type").str, status, s.GetField("start_time").str, s.GetField("end_time").str, ((long)s.GetField("COUNT").n).ToString(), (int)s.GetField("win").n, (int)s.GetField("need_win").n);
			if (status == "InProgress")
			{
				RefreshTimer(id.ToString(), s.GetField("end_time").str);
			}
		}
	}

	void OnApplicationFocus(bool focus)
	{
		// Away from the app the clock stands; InterfaceManager adds the seconds spent away.
		focused = focus;
	}

	void Update()
	{
		bool tick = false;
		if (focused)
		{
			secondPart += Time.unscaledDeltaTime;
		}
		while (secondPart >= 1f)
		{
			secondPart -= 1f;
			localTime++;
			tick = true;
		}

		long nowMs = localTime * 1000 + (long)(secondPart * 1000f);
		List<string> expired = new List<string>();
		foreach (KeyValuePair<string, long> timer in timers)
		{
			if (timer.Value <= nowMs)
			{
				expired.Add(timer.Key);
			}
		}
		foreach (string id in expired)
		{
			RemoveTimer(id);
			foreach (TrophyObject slot in slots)
			{
				slot.OnExpire(id);
			}
		}

		if (tick && everySecond != null)
		{
			everySecond();
		}

		// Slot 0 counts on its own; among the others only one may count down at a time.
		TrophyObject.canStartProgress = !slots.Exists(x => x.slotID > 1 && x.status == 1);
	}

	/// <summary>
	/// (Re)starts the timer of a slot to its end time (server ms); an empty end (a closed slot)
	/// drops it.
	/// </summary>
	public void RefreshTimer(string slotId, string endTimeMs)
	{
		if (string.IsNullOrEmpty(endTimeMs))
		{
			RemoveTimer(slotId);
			return;
		}
		timers[slotId] = long.Parse(endTimeMs);
	}

	public void RemoveTimer(string slotId)
	{
		timers.Remove(slotId);
	}

	/// <summary>
	/// A duration for the labels: "m:ss", or "h:mm:ss" from an hour on; below 0 as 0.
	/// </summary>
	public static string TimeToString(long seconds)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		if (seconds >= 3600)
		{
			return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		}
		return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
	}

	/// <summary>
	/// Credits an opened trophy, {"cards":{"&lt;id&gt;":count,…},"metal":n,"gold":n} (amounts gained),
	/// to the profile and the deck (a new card comes at level 1), and shows it in the loot popup.
	/// </summary>
	public void OpenTrophyByWWWString(string json)
	{
		AMJSONObject answer = new AMJSONObject(json, false);
		BaseProfile profile = BaseProfile.instance;
		Dictionary<string, int> loot = new Dictionary<string, int>();
		AMJSONObject cards = answer.GetField("cards");
		if (cards != null)
		{
			for (int i = 0; i < cards.keys.Count; i++)
			{
				int id = int.Parse(cards.keys[i]);
				int count = (int)cards.list[i].n;
				profile.playersDeck.SetCardCount(id, Math.Max(0, profile.playersDeck.GetCardCount(id)) + count);
				loot[cards.keys[i]] = count;
			}
		}
		if (answer.HasField("metal"))
		{
			loot["metal"] = (int)answer.GetField("metal").n;
			profile.metal += loot["metal"];
		}
		if (answer.HasField("gold"))
		{
			loot["gold"] = (int)answer.GetField("gold").n;
			profile.gold += loot["gold"];
		}
		openTrophyPopup.OpenTrophyPanel(loot);
	}
}
