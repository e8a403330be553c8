using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// A card tile of the collection: picture, level, cost, copies against the next level's need.
/// </summary>
public class CardInCollectionScript : MonoBehaviour
{
	public Image image;
	public Text levelText;
	public Text costText;
	public Slider countSlider;
	public Image countSliderFill;
	public Text countText;
	public Image UpArrow;
	public Button button;

	/// <summary>
	/// The card's picture; its name is the card id.
	/// </summary>
	public static Sprite GetSpriteByID(int cardId)
	{
		return Resources.Load<Sprite>("cards/" + cardId);
	}

	private int cardId;

	/// <summary>
	/// Shows the card at a level with its copies against the next level's need (just the count at
	/// the last level) and the arrow when they suffice. A tap runs onClick, or opens the card's
	/// popup at the deck's level when it is null.
	/// </summary>
	public void InitCardInCollection(int cardId, int level, int count, Action onClick)
	{
		this.cardId = cardId;
		CardInfo info = CardsFactory.instance.GetCardInfo(cardId, level);
		int need = Balance.GetCountToNextLevel(level, info.rarity);
		image.sprite = GetSpriteByID(cardId);
		levelText.text = level.ToString();
		costText.text = info.cost.ToString();
		countSlider.value = need > 0 ? (float)count / need : 1f;
		countText.text = need > 0 ? count + "/" + need : count.ToString();
		UpArrow.enabled = need > 0 && count >= need;
		if (button != null)
		{
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(onClick != null ? new UnityAction(onClick) : OpenCardInfo);
		}
	}

	void OpenCardInfo()
	{
		CardInfo info = CardsFactory.instance.GetCardInfo(cardId, BaseProfile.instance.playersDeck.GetCardLevel(cardId));
		GaragePanelController.instance.cardInfoPanel.InitiateOpenPanel(info, this);
	}
}
