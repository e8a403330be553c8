/*
 * A building whose power-up runs from the end of its exit timer until it dies. endExitTimer starts
 * the power-up in BattleManager for the owner and card, and starts a looping country sound and the
 * frozen animation. KillUnit stops both before the explosion and death sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUp : Building {
	List<NTSound> specSounds = new List<NTSound>();
	public PowerUp () {	}
	public override void Start() {
		deathSound.Clear();
		specSounds.Clear();
		// The sound key is the card's country followed by Rating.
		specSounds.Add(NTSound.GetSound( unitInfo.cardInfo.country +"Rating"));
		specSounds[0].audioSource.loop = true;
		deathSound.Add(NTSound.GetSound("baraksKill"));
		deathSound[0].audioSource.loop = false;
		
		base.Start();
	}
	public override void init() {
		base.init();
		selfAnimation.speed = 0;
	}
	protected override void endExitTimer () {
		base.endExitTimer();
		BattleManager.instance.StartPowerUp(unitInfo.playerIndex, unitInfo.cardInfo);

		specSounds[0].Play();
		selfAnimation.speed = 1;
	}
	public override void Update() {
		base.Update();
	}
	protected override void KillUnit(float delay=1f) {
		BattleManager.instance.StopPowerUp(unitInfo.playerIndex, unitInfo.cardInfo);
		specSounds[0].Stop();
		deathSound[0].audioSource.Play();
		selfExplode.Play(true);
		
		base.KillUnit(delay);
	}
	/// <summary>
	/// Left empty, so calls to SetPowerUp on this building have no effect.
	/// </summary>
	public override void SetPowerUp(int up1 , int up2, int up3) {
	}
}
