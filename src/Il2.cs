/*
 * Gives an air striker unit its own looping move sound and one-shot attack and death sounds, and
 * ties them to its lifecycle. Start fills the three sound lists before the base start runs.
 * endExitTimer begins the engine loop, and KillUnit silences move and attack before the death
 * sound and explosion play.
 */
using UnityEngine;

public class Il2 : AirStriker {
	public Il2 () {	}
	public override void Start() {
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		
		moveSound.Add(NTSound.GetSound("il2Move"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("il2Attack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("il2Kill"));
		deathSound[0].audioSource.loop = false;
		
		base.Start();
	}
	/// <summary>
	/// The engine loop starts here, when the exit timer ends, rather than in Start.
	/// </summary>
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
		// Only the fire effects and attack sound play; the stop and self hooks below are left
		// empty.
		attackSound[0].Play();
	}
	public override void animSelfStop() {
	}
	public override void animSelfPlay() {
	}
}
