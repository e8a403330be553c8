/*
 * Shows one loot entry. A numeric ID takes a card sprite, and any other ID loads "cards/" plus the
 * ID from Resources. The image is hidden if no sprite is found, and the count is shown with a plus
 * sign, so 3 becomes "+3".
 */
using UnityEngine;
using UnityEngine.UI;

public class LootInTrophy : MonoBehaviour
{
	public Image lootImage;
	public Text lootCount;
    
	public void SetLoot (string lootID, int addCount) {
		if (lootImage != null) {
			int idCard;
			if (int.TryParse (lootID, out idCard)) {
				lootImage.sprite = CardInCollectionScript.GetSpriteByID (idCard);
			} else {
				lootImage.sprite = Resources.Load<Sprite> ("cards/" + lootID);
			}
			if (lootImage.sprite == null) {
			    lootImage.enabled = false;
            }
		}
		if (lootCount != null) {
			lootCount.text = "+" + addCount;
		}
	}
}
