/*
 * Keeps a lightning effect frozen and hidden from Start until StartLightnig shows both images and
 * runs the animator at normal speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightningControl : MonoBehaviour
{
	[SerializeField]
	private Animator LightAn;

	[SerializeField]
	private Image LigtI;

	[SerializeField]
	private Image SparklesI;

	private void Start()
	{
		this.LightAn.speed = 0f;
		this.LigtI.enabled = false;
		this.SparklesI.enabled = false;
	}

	private void Update()
	{
	}

	public void StartLightnig()
	{
		this.LigtI.enabled = true;
		this.SparklesI.enabled = true;
		this.LightAn.speed = 1f;
	}
}
