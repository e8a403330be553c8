/*
 * Shows the end-of-match banner. SetStatus turns a result code into exactly one active panel out
 * of three and sets the localized status text. Code 1 is a win, -1 a loss, and any other value,
 * including 0, a draw.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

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

	public void SetStatus(int status)
	{
		Debug.Log(status);
		if (status == 1)
		{
			this.statusF(true, false, false);
			this.StatusText.text = Localization.GetText("winner");
		}
		else if (status == -1)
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
	/// Calls SetActive only on panels whose state differs from the requested one, leaving objects
	/// already in the right state untouched.
	/// </summary>
	private void statusF(bool win, bool lose, bool draw)
	{
		if (this.FinishWin.activeSelf != win)
		{
			this.FinishWin.SetActive(win);
		}
		if (this.FinishLose.activeSelf != lose)
		{
			this.FinishLose.SetActive(lose);
		}
		if (this.FinishDraw.activeSelf != draw)
		{
			this.FinishDraw.SetActive(draw);
		}
	}
}
