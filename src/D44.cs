/*
 * Stationary D44 gun on Tower with its own sounds. It drops any crown damage so only normal damage
 * counts. Firing pairs its particles with the head animation, which is reset to time zero and
 * paused when firing stops.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class D44 : Tower {

	public D44 () {
	}
	public override void Start () {
		attackSound.Clear();
		deathSound.Clear();
		attackSound.Add(NTSound.GetSound("d44Attack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("d44Kill"));
		deathSound[0].audioSource.loop = false;
		base.Start();
	}
	public override void MakeDamage(int damage, int crown_damage){
		// Crown damage is discarded and passed on as 0.
		base.MakeDamage(damage, 0);
	}
	protected override void KillUnit(float delay = 1f){
		base.KillUnit(delay);
	}
	public override void Update () {
		base.Update();
	}
	public override void init(){
		base.init();
	}
	public override void animFireStop(){
		for(int i = 0; i < fireAnimation.Length; i++){
			fireAnimation[i].Stop(true);
		}

		headAnimation.speed = 0f;
		headAnimation.SetTime(0f);
	}
	public override void animFirePlay(){
		for(int i = 0; i < fireAnimation.Length; i++){
			fireAnimation[i].Play(true);
		}
		headAnimation.speed = 1f;
		attackSound[0].Play();
	}
}
