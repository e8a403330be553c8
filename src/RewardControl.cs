/*
 * Fills the post-match reward panel with a rank icon chosen from the rating, the signed rating
 * change, and a chest picture picked by the trophy code.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardControl : MonoBehaviour
{
	[SerializeField]
	private Image ratingImage;

	[SerializeField]
	private Text ratingDelta;

	[SerializeField]
	private GameObject boxGO;

	[SerializeField]
	private Image boxImage;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// The rating is divided by 200, truncated, clamped to 0..15 and offset by 2 to name the
	/// sprite. Rating 1250 gives 6 and loads game/rating/8, while any rating of 3000 or more loads
	/// game/rating/17.
	/// </summary>
	public void SetReward(int rating, int ratingD, int trophy)
	{
		int ratingIndex = (int)(rating / 200f);
		if (ratingIndex < 0)
		{
			ratingIndex = 0;
		}
		if (ratingIndex > 15)
		{
			ratingIndex = 15;
		}
		this.ratingImage.sprite = Resources.Load<Sprite> ("game/rating/" + (ratingIndex + 2));
		// Only positive changes get an explicit plus sign; zero and negative values print as they
		// are.
		if (ratingD > 0)
		{
			this.ratingDelta.text = "+" + ratingD;
		}
		else if (ratingD == 0)
		{
			this.ratingDelta.text = ratingD.ToString ();
		}
		else
		{
			this.ratingDelta.text = ratingD.ToString ();
		}
		// Trophy codes 3 and 4 select a box sprite; other codes hide boxGO, and neither of the
		// first two branches reactivates it.
		switch (trophy)
		{
		case 3:
			this.boxImage.sprite = Resources.Load<Sprite>("trophy/box_1");
			break;
		case 4:
			this.boxImage.sprite = Resources.Load<Sprite>("trophy/box_2");
			break;
		default:
			this.boxGO.SetActive(false);
			break;
		}
	}
}
