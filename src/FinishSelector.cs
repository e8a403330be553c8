using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one of the win, lose or draw panels with matching localised text.
/// </summary>
public class FinishSelector : MonoBehaviour
{
	[SerializeField]
	private GameObject FinishWin;

	[SerializeField]
	private GameObject FinishLose;

	[SerializeField]
	private GameObject FinishDraw;

	[SerializeField]
	private Text StatusText;
	
	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// 1 is a win, -1 a loss, and any other value counts as a draw.
	/// </summary>
	public void SetStatus(int st)
	{
		Debug.Log(st);
		if (st == 1)
		{
			this.statusF(true, false, false);
			this.StatusText.text = Localization.GetText("winner");
		}
		else if (st == -1)
		{
			this.statusF(false, true, false);
			this.StatusText.text = Localization.GetText("loser");
		}
		else
		{
			this.statusF(false, false, true);
			this.StatusText.text = Localization.GetText("draw");
		}
	}

	/// <summary>
	/// Exactly one of the three flags is true; SetActive is only called when the state differs.
	/// </summary>
	private void statusF(bool s1, bool s2, bool s3)
	{
		if (this.FinishWin.activeSelf != s1)
		{
			this.FinishWin.SetActive(s1);
		}
		if (this.FinishLose.activeSelf != s2)
		{
			this.FinishLose.SetActive(s2);
		}
		if (this.FinishDraw.activeSelf != s3)
		{
			this.FinishDraw.SetActive(s3);
		}
	}
}
