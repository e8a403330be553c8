using System;
using UnityEngine;
using UnityEngine.UI;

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

	public void InitCardInCollection(int cardId, int level, int count, Action onClick) { throw new NotImplementedException(); }
}
