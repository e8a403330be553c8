/*
 * Gives a dive bomber unit a tighter turn radius and its own looping move sound and one-shot
 * attack and death sounds. The engine loop starts when the exit timer ends. KillUnit silences move
 * and attack before the death sound and explosion play.
 */
using UnityEngine;

public class Ju87 : AirBomber {
	public Ju87 () {	}
	public override void Start() {
		// Set before base.Start runs, so the base start already sees a radius of 2.
		turnRadius = 2f;
		
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		
		moveSound.Add(NTSound.GetSound("ju87Move"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("ju87Attack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("ju87Kill"));
		deathSound[0].audioSource.loop = false;
		
		base.Start();
	}
	protected override void endExitTimer() {
		moveSound[0].audioSource.Play();
		base.endExitTimer();
	}
	public override void Update() {
		base.Update();
	}
	public override void init() {
		base.init();
	}
	protected override void KillUnit(float delay=1f) {
		moveSound[0].audioSource.Stop();
		attackSound[0].audioSource.Stop();
		deathSound[0].audioSource.Play();

		selfExplode.Play(true);
		
		base.KillUnit(delay);
	}
	public override void animFireStop() {
		
	}
	public override void animFirePlay() {
		for(int i = 0; i < fireAnimation.Length; i++ ){
			fireAnimation[i].Play(true);
		}
		// Only the fire effects and attack sound play; the stop and self hooks are empty.
		attackSound[0].Play();
	}
	public override void animSelfStop() {
	}
	public override void animSelfPlay() {
	}
}
