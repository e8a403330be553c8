/*
 * Runs an infantry unit whose animator flag IsMoving separates the move state from the fire state.
 * Start loads a looping move sound and one-shot attack and death sounds. KillUnit stops whichever
 * state the flag marks as current, then fades the sprite over the kill delay and plays the death
 * sound.
 */
using UnityEngine;

public class Soldier : Troops {
	public Soldier () {	}
	public override void Start() {
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		
		moveSound.Add(NTSound.GetSound("soldiersMove"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("soldiersAttack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("soldiersKill"));
		deathSound[0].audioSource.loop = false;
		
		base.Start();
	}
	public override void Update() {
		base.Update();
	}
	public override void init() {
		base.init();
	}
	protected override void KillUnit(float delay=1f) {
		// IsMoving stays true after animSelfStop, so it reflects the last state entered, not
		// current motion.
		if(selfAnimation.GetBool("IsMoving")) {
			animSelfStop();
		}else{
			animFireStop();
		}
		// The fade takes exactly the kill delay, e.g. 1 second by default.
		LeanTween.alpha(selfSprite.gameObject,0,delay);
		deathSound[0].Play();
		
		base.KillUnit(delay);
	}
	public override void animFireStop() {
		selfAnimation.SetBool("IsMoving", false);
		
		for(int i = 0; i < fireAnimation.Length; i++ ){
			fireAnimation[i].Stop(true);
		}
		selfAnimation.speed = 0;
	}
	public override void animFirePlay() {
		selfAnimation.SetBool("IsMoving", false);
		for(int i = 0; i < fireAnimation.Length; i++ ){
			fireAnimation[i].Play(true);
		}
		selfAnimation.speed = 1;
		attackSound[0].Play();
	}
	public override void animSelfStop() {
		// Stopping movement keeps IsMoving true and only freezes the animator.
		selfAnimation.SetBool("IsMoving", true);
		selfAnimation.speed = 0;
		moveSound[0].Stop();
	}
	public override void animSelfPlay() {
		selfAnimation.SetBool("IsMoving", true);
		selfAnimation.speed = 1;
		moveSound[0].Play();
	}
}
