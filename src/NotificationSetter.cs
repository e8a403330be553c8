using UnityEngine;
using DeviceNotifications;

/// <summary>
/// Schedules the device's local reminder notifications.
/// </summary>
public class NotificationSetter : MonoBehaviour
{
	public static NotificationSetter instance;
	public int delaySeconds;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// A reminder in delaySeconds, only when the player allowed notifications in the settings
	/// (NotificationToggle's "AllowNotification"; no choice yet means off).
	/// </summary>
	public void SetNotifWithDialog()
	{
		if (PlayerPrefs.GetInt("AllowNotification", 0) == 1)
		{
			LocalNotification.SendNotification(delaySeconds, Localization.GetText("open"));
		}
	}
}
