/*
 * Elefant heavy unit on Bomber's area attack, with its own sounds and an explosion on death. Like
 * Bazooka, it uses one animator whose IsMoving flag selects walking or firing, while speed 0
 * pauses it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class Elefant : Bomber {
	public Elefant () {
	}
	public override void Start () {
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		moveSound.Add(NTSound.GetSound("elefantMove"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("elefantAttack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("elefantKill"));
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
		// Only the active half is stopped, then the explosion and death sound play before the base
		// kill.
		if (selfAnimation.GetBool("IsMoving")){
			animSelfStop();
		}else{
			animFireStop();
		}
		selfExplode.Play(true);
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
			// Clear before Play restarts each shot's particles from empty instead of adding to
			// leftovers.
			fireAnimation[i].Clear(true);
			fireAnimation[i].Play(true);
		}
		selfAnimation.speed = 1f;
		attackSound[0].Play();
	}
	public override void animSelfStop(){
		// Stopping movement keeps IsMoving true, so the animator stays on the walking state,
		// paused at speed 0, and the looping move sound stops.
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
