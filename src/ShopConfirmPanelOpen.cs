using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Opening the confirmation popup for a shop tile: the item's picture, price and the pad of its
/// type (a metal pack, a card's collection tile or a trophy's card count); Buy starts the purchase.
/// </summary>
public partial class ShopConfirmPanel
{
	void Awake()
	{
		BuyButton.onClick.AddListener(StartBuyItem);
		onClosePanel.AddListener(OnClosePanel);
	}

	public void OpenConfirmPanel(ShopItemScript item, Image itemImage, Image itemIcon, Text countText, Text costText, Image costIcon)
	{
		shopItem = item;
		itemID = item.itemID;
		ItemPad.sprite = itemImage.sprite;
		ItemIcon.sprite = itemIcon.sprite;
		CostValue.text = costText.text;
		CostIcon.sprite = costIcon.sprite;

		// The types are tested in the purchase's order: METAL, then CARD, then TROPHY.
		string type = ShopBalance.GetType(itemID);
		bool metal = type.Contains("METAL");
		bool card = !metal && type.Contains("CARD");
		MetalCountPad.SetActive(metal);
		ItemCard.gameObject.SetActive(card);
		TrophyCountPad.SetActive(!metal && !card);
		if (metal)
		{
			MetalCountValue = MetalCountPad.GetComponentInChildren<Text>(true);
			MetalCountValue.text = countText.text;
		}
		else if (card)
		{
			int id = int.Parse(new string(type.Where(char.IsDigit).ToArray()));
			Deck deck = BaseProfile.instance.playersDeck;
			ItemCard.InitCardInCollection(id, deck.GetCardLevel(id), deck.GetCardCount(id), null);
		}
		else
		{
			lootCardsLabel = TrophyCountPad.GetComponentInChildren<Text>(true);
			lootCardsLabel.text = countText.text;
		}

		if (!isShowing)
		{
			OpenPanel(false);
		}
	}
}
