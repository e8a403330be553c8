/*
 * Gives the BT7 unit its own sounds and keeps its movement and firing animations exclusive:
 * starting fire stops movement, and starting movement stops fire.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class BT7 : Troops {
	public BT7 () {
	}
	public override void Start () {
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		moveSound.Add(NTSound.GetSound("BT7Move"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("BT7Attack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("BT7Kill"));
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
		// Both halves are stopped first, so no looping move sound or fire particle keeps running
		// through the explosion.
		animFireStop();
		animSelfStop();
		selfExplode.Play(true);
		deathSound[0].Play();
		base.KillUnit(delay);
	}
	public override void animFireStop(){
		for(int i = 0; i < fireAnimation.Length; i++){
			fireAnimation[i].Stop(true);
		}
		// Speed zero together with SetTime(0) parks the head animation at its start rather than
		// mid-cycle.
		headAnimation.speed = 0f;
		headAnimation.SetTime(0f);
	}
	public override void animFirePlay(){
		animSelfStop();
		for(int i = 0; i < fireAnimation.Length; i++){
			fireAnimation[i].Play(true);
		}
		headAnimation.speed = 1f;
		attackSound[0].Play();
	}
	public override void animSelfStop(){
		selfAnimation.speed = 0f;
		moveSound[0].Stop();
	}
	public override void animSelfPlay(){
		animFireStop();
		selfAnimation.speed = 1f;
		moveSound[0].Play();
	}

}
