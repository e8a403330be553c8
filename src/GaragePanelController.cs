using System;
using UnityEngine;

/// <summary>
/// The card collection panel: a tile for each owned card.
/// </summary>
public class GaragePanelController : MonoBehaviour
{
	public static GaragePanelController instance;

	public void RefreshCollection() { throw new NotImplementedException(); }
}
