using UnityEngine;

/// <summary>
/// The error popup of the scene: a connection error or an unknown (bad answer) error shown in its
/// TextPopup, and HideErrors closing it.
/// </summary>
public class InfoPopupController : MonoBehaviour
{
	private static InfoPopupController instance;

	public TextPopup errorPopup;

	void Awake()
	{
		instance = this;
	}

	public static void HideErrors()
	{
		if (instance != null && instance.errorPopup.panel.isShowing)
		{
			instance.errorPopup.panel.ClosePanel();
		}
	}

	public static void ThrowConnectionError(bool flag)
	{
		Show("connection_error");
	}

	public static void ThrowUnknownError(bool flag)
	{
		Show("unknown_error");
	}

	static void Show(string key)
	{
		if (instance != null)
		{
			instance.errorPopup.ShowMessage(Localization.GetText(key));
		}
	}
}
