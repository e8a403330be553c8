// Stand-in for the device's local notifications (the mobile notifications plugin): a scheduled reminder is recorded and logged, nothing is shown.
using System.Collections.Generic;
using UnityEngine;

namespace DeviceNotifications
{
	public static class LocalNotification
	{
		/// <summary>Every reminder scheduled in this run: its delay in seconds and its text.</summary>
		public static readonly List<(int delaySeconds, string message)> scheduled = new List<(int, string)>();

		public static void SendNotification(int delaySeconds, string message)
		{
			scheduled.Add((delaySeconds, message));
			Debug.Log("[notification] in " + delaySeconds + " s: " + message);
		}
	}
}
