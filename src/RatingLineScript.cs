/*
 * Fills one leaderboard row's texts and flag image from passed values, and can recolour the texts
 * to mark the row. Any field may be left unassigned in the Inspector; unassigned fields are
 * skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatingLineScript : MonoBehaviour {

	public Text position;
	public Image flag;
	public Text nickname;
	public Text power;
	public Text rating;

	/// <summary>
	/// The parameters share the fields' names, so "this." selects the UI component and the bare
	/// name the value.
	/// </summary>
	public void SetFullString(int position, Sprite flag, string nickname, int power, int rating){
		if (this.position!=null)
			this.position.text = position.ToString();
		if (this.flag!=null)
			this.flag.sprite = flag;
		if (this.nickname!=null)
			this.nickname.text = nickname;
		if (this.power!=null)
			this.power.text = power.ToString();
		if (this.rating!=null)
			this.rating.text = rating.ToString();
	}

	/// <summary>
	/// Wraps the current text in a rich-text colour tag, so call it after SetFullString; a second
	/// call nests another tag. The flag image keeps its colour.
	/// </summary>
	public void Highlight(){
		if (position!=null)
			position.text = "<color="+"#A9DA55FF"+">"+position.text+"</color>";
		if (nickname!=null)
			nickname.text = "<color="+"#A9DA55FF"+">"+nickname.text+"</color>";
		if (power!=null)
			power.text = "<color="+"#A9DA55FF"+">"+power.text+"</color>";
		if (rating!=null)
			rating.text = "<color="+"#A9DA55FF"+">"+rating.text+"</color>";
	}
}
