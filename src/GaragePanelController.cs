using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card collection panel: a tile for each owned card, in the deck's order, rebuilt each time
/// the panel opens and after an upgrade.
/// </summary>
public class GaragePanelController : MonoBehaviour
{
	public static GaragePanelController instance;

	public CardInCollectionScript cardPrefab;
	public Transform collectionParent;
	public CardInfoPopupPanel cardInfoPanel;

	private List<CardInCollectionScript> tiles = new List<CardInCollectionScript>();

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		RefreshCollection();
	}

	/// <summary>
	/// Tiles are reused in place, so a tile the popup holds stays the same card; spare ones hide.
	/// </summary>
	public void RefreshCollection()
	{
		List<Card> cards = BaseProfile.instance.playersDeck.allAvailableCards;
		for (int i = 0; i < cards.Count; i++)
		{
			if (i == tiles.Count)
			{
				CardInCollectionScript tile = Instantiate(cardPrefab);
				tile.transform.SetParent(collectionParent, false);
				tiles.Add(tile);
			}
			tiles[i].name = "Card" + cards[i].id;
			tiles[i].gameObject.SetActive(true);
			tiles[i].InitCardInCollection(cards[i].id, cards[i].level, cards[i].count, null);
		}
		for (int i = cards.Count; i < tiles.Count; i++)
		{
			tiles[i].gameObject.SetActive(false);
		}
	}
}
