using System.Collections;
using UnityEngine;

/// <summary>
/// A row of stars (crowns) revealed one by one.
/// </summary>
public class StarBoard : MonoBehaviour
{
	public int starsForShow;
	public GameObject[] stars;
	public float starDelay = 0.3f;

	/// <summary>Shows starsForShow stars, one after another in unscaled time (the finish may run paused).</summary>
	public void ShowStars()
	{
		StartCoroutine(Show());
	}

	IEnumerator Show()
	{
		for (int i = 0; i < starsForShow && i < stars.Length; i++)
		{
			yield return new WaitForSecondsRealtime(starDelay);
			stars[i].SetActive(true);
		}
	}
}
