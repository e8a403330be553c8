using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog before starting a trophy's research, or before opening one at once for gold.
/// </summary>
public class StartTrophyDialogPopup : PopupPanel
{
	public Image trophyImage;
	public Text timeLabel;
	public Text cardsLabel;
	public Text costLabel;
	public Button confirmButton;

	/// <summary>
	/// Open now for gold: the price is TrophyBalance.GetForseOpenCost of the trophy's end time
	/// (seconds, on TrophyManager's clock).
	/// </summary>
	public void OpenDialogPanel(Sprite trophyImage, string timeText, long endTime, Action onConfirm, int trophyType)
	{
		Open(trophyImage, timeText, onConfirm, trophyType);
		costLabel.gameObject.SetActive(true);
		costLabel.text = TrophyBalance.GetForseOpenCost(endTime).ToString();
	}

	/// <summary>
	/// Start the research: no price.
	/// </summary>
	public void OpenDialogPanel(Sprite trophyImage, string timeText, Action onConfirm, int trophyType)
	{
		Open(trophyImage, timeText, onConfirm, trophyType);
		costLabel.gameObject.SetActive(false);
	}

	void Open(Sprite sprite, string timeText, Action onConfirm, int trophyType)
	{
		trophyImage.sprite = sprite;
		timeLabel.text = timeText;
		TrophyBalance.TrophyBalanceString tier = TrophyBalance.GetString(trophyType);
		cardsLabel.text = tier != null ? "+" + tier.cardsCount + " " + Localization.GetText("trophy") : "";
		confirmButton.onClick.RemoveAllListeners();
		confirmButton.onClick.AddListener(() =>
		{
			ClosePanel();
			onConfirm();
		});
		OpenPanel(false);
	}
}
