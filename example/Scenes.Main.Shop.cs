// The host's build of the main scene's shop panel: ShopPanelController, a ShopItemScript tile for each of the server's
// shop rows (ids 1..7) and the ShopConfirmPanel with its pads (metal count, trophy card count, the card's tile).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static partial void BuildShopPanel(GameObject canvas, PopupPanel panel)
	{
		GameObject go = panel.gameObject;
		ShopPanelController shop = go.AddComponent<ShopPanelController>();
		for (int id = 1; id <= 7; id++)
		{
			ShopTile(id, go);
		}

		ShopConfirmPanel confirm = Ui<ShopConfirmPanel>("ShopConfirmPanel", go, false);
		shop.confirmPanel = confirm;
		GameObject c = confirm.gameObject;
		confirm.ItemPad = Ui<Image>("ItemPad", c);
		confirm.ItemIcon = Ui<Image>("ItemIcon", c);
		confirm.MetalCountPad = Obj("MetalCountPad", c);
		Label("MetalCountValue", confirm.MetalCountPad);
		confirm.TrophyCountPad = Obj("TrophyCountPad", c);
		Label("lootCardsLabel", confirm.TrophyCountPad);
		confirm.ItemCard = CardTile(Ui<RectTransform>("ItemCard", c).gameObject);
		confirm.CostValue = Label("CostValue", c);
		confirm.CostIcon = Ui<Image>("CostIcon", c);
		confirm.BuyButton = Ui<Button>("BuyButton", c);
		Ui<Button>("CloseButton", c).onClick.AddPersistentListener(confirm.ClosePanel, "ClosePanel");
	}

	/// <summary>A shop tile "ShopItem&lt;id&gt;": its pad image and button, price, count, currency icon, item picture, highlight.</summary>
	static void ShopTile(int id, GameObject parent)
	{
		Image pad = Ui<Image>("ShopItem" + id, parent);
		pad.sprite = Blank("shopItemPad");
		GameObject go = pad.gameObject;
		ShopItemScript tile = go.AddComponent<ShopItemScript>();
		tile.itemID = id;
		tile.itemBtn = go.AddComponent<Button>();
		tile.costText = Label("costText", go);
		tile.countText = Label("countText", go);
		tile.costIcon = Ui<Image>("costIcon", go);
		tile.costIcon.sprite = Blank("costIcon");
		tile.itemIcon = Ui<Image>("itemIcon", go);
		tile.itemIcon.sprite = Blank("shopItem" + id);
		tile.animationIcon = Obj("animationIcon", go, false);
	}
}
