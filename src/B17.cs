/*
 * Gives the B17 bomber its own sounds and a turn radius of 3 before the AirBomber base Start. Its
 * looping move sound starts when the exit sequence ends. On death it stops the move and attack
 * sounds, plays the death sound and explosion, then calls the base KillUnit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class B17 : AirBomber {
	public B17 () {
	}
	public override void Start () {
		turnRadius = 3f;
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		moveSound.Add(NTSound.GetSound("b17Move"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("b17Attack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("b17Kill"));
		deathSound[0].audioSource.loop = false;
		base.Start();
	}
	protected override void endExitTimer(){
		moveSound[0].audioSource.Play();
		base.endExitTimer();
	}
	public override void Update () {
		base.Update();
	}
	public override void init(){
		base.init();
	}
	protected override void KillUnit(float delay = 1f){
		moveSound[0].audioSource.Stop();
		attackSound[0].audioSource.Stop();
		deathSound[0].audioSource.Play();
		selfExplode.Play(true);
		base.KillUnit(delay);
	}
	/// <summary>
	/// These empty overrides replace the base animation behaviour without calling it, so only
	/// firing plays particles and the attack sound.
	/// </summary>
	public override void animFireStop(){}
	public override void animFirePlay(){
		for(int i = 0; i < fireAnimation.Length; i++){
			fireAnimation[i].Play(true);
		}
		attackSound[0].Play();
	}
	public override void animSelfStop(){}
	public override void animSelfPlay(){}
}
