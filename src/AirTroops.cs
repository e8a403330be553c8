/*
 * Drives an air troop's animation and sound on top of Troops. Start swaps in its own looping move
 * sound and one-shot attack and death sounds before the base Start. The animator starts paused at
 * speed zero. The exit sequence plays it only while IsExit is set, and endExitTimer then pauses
 * it, marks the unit inited and calls init. The anim methods pair the IsMoving flag and animator
 * speed with the fire particles and sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class AirTroops : Troops {

	public AirTroops () {
	}
	public override void Start () {
		selfAnimation.speed = 0f;
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		moveSound.Add(NTSound.GetSound("air_troopsMove"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("air_troopsAttack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("air_troopsKill"));
		deathSound[0].audioSource.loop = false;
		base.Start();
	}
	public override void Update () {
		base.Update();
	}
	public override void init(){
		// The base setup runs only after endExitTimer has set isInited and called init again.
		if (isInited){
			base.init();
		}
	}
	protected override void updateExitTimer(float val){
		// While IsExit is set, each exit timer tick unpauses the animator so the exit clip can
		// play.
		if (selfAnimation.GetBool("IsExit")){
			selfAnimation.speed = 1;
		}
	}
	protected override void endExitTimer(){
		// Clearing IsExit and pausing ends the exit clip before the delayed init runs.
		selfAnimation.SetBool("IsExit", false);
		selfAnimation.speed = 0;
		isInited = true;
		init();
	}
	protected override void KillUnit(float delay = 1f){
		// IsMoving shows which state is active, so only that half is stopped before the sprite
		// fades over the given delay.
		if (selfAnimation.GetBool("IsMoving")){
			animSelfStop();
		}else{
			animFireStop();
		}

		LeanTween.alpha(selfSprite.gameObject, 0, delay);	
		deathSound[0].Play();
		base.KillUnit(delay);
	}
	public override void animFireStop(){
		selfAnimation.SetBool("IsMoving", false);
		for(int i = 0; i < fireAnimation.Length; i++){
			fireAnimation[i].Stop(true);
		}
		selfAnimation.speed = 0f;
	}
	public override void animFirePlay(){
		selfAnimation.SetBool("IsMoving", false);
		for(int i = 0; i < fireAnimation.Length; i++){
			fireAnimation[i].Play(true);
		}
		selfAnimation.speed = 1f;
		attackSound[0].Play();
	}
	public override void animSelfStop(){
		selfAnimation.SetBool("IsMoving", true);
		selfAnimation.speed = 0f;
		moveSound[0].Stop();
	}
	public override void animSelfPlay(){
		selfAnimation.SetBool("IsMoving", true); 
		selfAnimation.speed = 1f;
		moveSound[0].Play();
	}
}
