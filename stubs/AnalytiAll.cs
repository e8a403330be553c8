// Stand-in for the AnalytiAll analytics service: events are recorded and logged, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace AnalytiAll
{
	public static class EventManager
	{
		/// <summary>Every event logged in this run, with its parameters in "name key=value" form.</summary>
		public static readonly List<string> events = new List<string>();

		public static void LogEvent(string eventName)
		{
			LogEvent(eventName, null);
		}

		public static void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			string line = eventName;
			if (parameters != null)
			{
				foreach (KeyValuePair<string, string> pair in parameters)
				{
					line += " " + pair.Key + "=" + pair.Value;
				}
			}
			events.Add(line);
			Debug.Log("[analytics] " + line);
		}

		public static void InappShopButtonClick()
		{
			LogEvent("Inapp Shop Button Click");
		}
	}
}
