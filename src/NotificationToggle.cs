/*
 * Loads the saved "AllowNotification" preference into the toggle whenever the panel opens, and
 * saves each later change as 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;


public class NotificationToggle : MonoBehaviour
{
    public Toggle notificationToggle;

    public void OnOpenPanel()
    {
        if (notificationToggle != null)
        {
            // Listeners are cleared before isOn is set, so loading the saved value does not write
            // it back, and repeated opens don't stack handlers.
            notificationToggle.onValueChanged.RemoveAllListeners();
            if (PlayerPrefs.HasKey("AllowNotification"))
            {
                notificationToggle.isOn = (PlayerPrefs.GetInt("AllowNotification") == 1);
            }
            else
            {
                // A missing key means notifications are off.
                notificationToggle.isOn = false;
            }
            notificationToggle.onValueChanged.AddListener((val) => {
                PlayerPrefs.SetInt("AllowNotification", val ? 1 : 0);
            });
        }
    }
}
