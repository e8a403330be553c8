/*
 * Runs a ground unit whose animator flag IsMoving separates the move state from the fire state.
 * Start loads a looping move sound, a one-shot attack sound and two death sounds. KillUnit stops
 * whichever state the flag marks as current, then plays the explosion and one death sound picked
 * at random.
 */
using UnityEngine;

public class Moto_troops : Troops {
	public Moto_troops () {	}
	public override void Start() {
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		
		moveSound.Add(NTSound.GetSound("moto_troopsMove"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("moto_troopsAttack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("moto_troops1Kill"));
		deathSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("moto_troops2Kill"));
		deathSound[1].audioSource.loop = false;
		
		base.Start();
	}
	public override void Update() {
		base.Update();
	}
	public override void init() {
		base.init();
	}
	protected override void KillUnit(float delay=1f) {
		// The flag is still true after animSelfStop, so it records the last state entered rather
		// than whether the unit is moving now.
		if(selfAnimation.GetBool("IsMoving")) {
			animSelfStop();
		}else{
			animFireStop();
		}

		selfExplode.Play(true);
		// The integer Random.Range excludes its upper bound, so this picks index 0 or 1, matching
		// the two death sounds added in Start.
		deathSound[Random.Range(0,2)].Play();
		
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
		// Stopping movement leaves IsMoving true and only freezes the animator.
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
