using System;
using UnityEngine;

/// <summary>
/// Schedules the device's local reminder notifications.
/// </summary>
public class NotificationSetter : MonoBehaviour
{
	public static NotificationSetter instance;
	public int delaySeconds;

	public void SetNotifWithDialog() { throw new NotImplementedException(); }
}
