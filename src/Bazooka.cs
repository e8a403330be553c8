/*
 * Bazooka foot unit using Bomber's area attack, with its own sounds. It drives one animator whose
 * IsMoving flag selects walking or firing, while speed 0 pauses whichever state is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class Bazooka : Bomber {
	public Bazooka () {
	}
	public override void Start () {
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		moveSound.Add(NTSound.GetSound("bazookaMove"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("bazookaAttack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("bazookaKill"));
		deathSound[0].audioSource.loop = false;
		base.Start();
	}
	public override void Update () {
		base.Update();
	}
	public override void init(){
		base.init();
	}
	protected override void KillUnit(float delay = 1f){
		// Stops whichever half is active before the fade and death sound.
		if (selfAnimation.GetBool("IsMoving")){
			animSelfStop();
		}else{
			animFireStop();
		}
		// The fade lasts 1 second whatever delay is passed in.
		LeanTween.alpha(selfSprite.gameObject, 0, 1f);	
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
			// Clearing first removes leftover particles, so each shot restarts the effect from
			// empty.
			fireAnimation[i].Clear(true);
			fireAnimation[i].Play(true);
		}
		selfAnimation.speed = 1f;
		attackSound[0].Play();
	}
	public override void animSelfStop(){
		// IsMoving stays true so the animator holds the walking state, paused at speed 0.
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
