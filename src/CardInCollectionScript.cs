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

	public static Sprite GetSpriteByID(int cardId) { throw new NotImplementedException(); }
	public void InitCardInCollection(int cardId, int level, int count, Action onClick) { throw new NotImplementedException(); }
}
