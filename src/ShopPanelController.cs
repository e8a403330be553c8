using UnityEngine;

/// <summary>
/// The shop panel and its purchase confirmation popup.
/// </summary>
public class ShopPanelController : MonoBehaviour
{
	public static ShopPanelController instance;
	public ShopConfirmPanel confirmPanel;

	void Awake()
	{
		instance = this;
	}
}
