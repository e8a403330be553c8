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

	/// <summary>1 a win, -1 a loss, anything else a draw.</summary>
	public int success;

	public void Configure(int success)
	{
		this.success = success;
		panel.OpenPanel(false);
	}

	/// <summary>The continue button: back to the menu through the loading page's reload.</summary>
	public void Continue()
	{
		LoadingPageScript.LoadMainPageScene();
	}
}
