using System;
using UnityEngine.UI;

/// <summary>
/// Opening the confirmation popup for a shop tile.
/// </summary>
public partial class ShopConfirmPanel
{
	public void OpenConfirmPanel(ShopItemScript item, Image itemImage, Image itemIcon, Text countText, Text costText, Image costIcon) { throw new NotImplementedException(); }
}
