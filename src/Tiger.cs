using UnityEngine;

/// <summary>
/// Runs a ground unit's move and fire states so that only one is active at a time. Start loads a
/// looping move sound and one-shot attack and death sounds, then calls the base start. Firing stops
/// the body animation and move sound, and moving stops the fire effects and resets the head.
/// KillUnit stops both before the explosion and death sound.
/// </summary>
public class Tiger : Troops {
	public Tiger () {	}
	public override void Start() {
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		
		moveSound.Add(NTSound.GetSound("tigerMove"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("tigerAttack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("tigerKill"));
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
		animFireStop();
		animSelfStop();

		selfExplode.Play(true);
		deathSound[0].Play();
		
		base.KillUnit(delay);
	}
	public override void animFireStop() {
		for(int i = 0; i < fireAnimation.Length; i++ ){
			fireAnimation[i].Stop(true);
		}
		// Speed 0 with time 0 resets the head animation to its start and holds it.
		headAnimation.speed = 0;
		headAnimation.SetTime(0);
	}
	public override void animFirePlay() {
		animSelfStop();
		for(int i = 0; i < fireAnimation.Length; i++ ){
			fireAnimation[i].Play(true);
		}
		headAnimation.speed = 1;
		attackSound[0].Play();
	}
	public override void animSelfStop() {
		selfAnimation.speed = 0;
		moveSound[0].Stop();
	}
	public override void animSelfPlay() {
		animFireStop();
		selfAnimation.speed = 1;
		moveSound[0].Play();
	}
}
