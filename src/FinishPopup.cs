using System;
using UnityEngine;

/// <summary>
/// The end-of-battle popup: the result, the rating box, the banner and the lightning.
/// </summary>
public class FinishPopup : MonoBehaviour
{
	public PopupPanel panel;
	public RewardControl RwCt;
	public FinishSelector FhSt;
	public LightningControl LtCt;

	public void Configure(int success) { throw new NotImplementedException(); }
}
