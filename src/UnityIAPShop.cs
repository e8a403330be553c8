using UnityEngine;

/// <summary>
/// The in-app shop: the no-ads offer popup.
/// </summary>
public class UnityIAPShop : MonoBehaviour
{
	public GameObject shopPopup;
}
