using System;
using UnityEngine;

/// <summary>
/// A row of stars (crowns) revealed one by one.
/// </summary>
public class StarBoard : MonoBehaviour
{
	public int starsForShow;

	public void ShowStars() { throw new NotImplementedException(); }
}
