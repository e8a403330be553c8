using System;
using UnityEngine;

/// <summary>
/// The dialog before starting a trophy's research, or before opening one at once for gold.
/// </summary>
public class StartTrophyDialogPopup : PopupPanel
{
	public void OpenDialogPanel(Sprite trophyImage, string timeText, long costBasis, Action onConfirm, int trophyType) { throw new NotImplementedException(); }
	public void OpenDialogPanel(Sprite trophyImage, string timeText, Action onConfirm, int trophyType) { throw new NotImplementedException(); }
}
