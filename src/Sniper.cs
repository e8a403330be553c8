/*
 * Runs an infantry unit with the IsMoving move and fire states and its own target choice. The unit
 * aims for the nearest available unit whose type its card can target, provided that unit is in
 * range. Otherwise it falls back to a tower. Each call also records whether the active target
 * changed and sets the position to head for.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sniper : Troops {
	public Sniper () {	}
	public override void Start() {
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		
		moveSound.Add(NTSound.GetSound("sniperMove"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("sniperAttack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("sniperKill"));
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
		if(selfAnimation.GetBool("IsMoving")) {
			animSelfStop();
		}else{
			animFireStop();
		}
		// The fade lasts as long as the kill delay.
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
		selfAnimation.SetBool("IsMoving", true);
		selfAnimation.speed = 0;
		moveSound[0].Stop();
	}
	public override void animSelfPlay() {
		selfAnimation.SetBool("IsMoving", true);
		selfAnimation.speed = 1;
		moveSound[0].Play();
	}
	
	/// <summary>
	/// Towers are collected apart and never win on distance; they are used only when no suitable
	/// unit exists or the nearest unit is out of range.
	/// </summary>
	protected override void UpdateTargets() {
		// 20000 acts as an upper bound, so any unit closer than that can become the first
		// candidate.
		float distMin = 20000;
		
		UnitInfo tempEnemy = null;
		
		// Three is only the starting capacity; more towers are still added.
		List<UnitInfo> tempTowers = new List<UnitInfo>(3);
		foreach(UnitInfo item in _units) {
			
			if( item.IsTower ) {
				tempTowers.Add(item);
			}else{
				float dist = getDistance(this.unitInfo.position, item.position);
				
	            Destroyable unit = item.unit as Destroyable;
				
				if ( dist < distMin ) {
	                if( BattleManager.instance.MatchTargetAndType(this.unitInfo.cardInfo.target, item.cardInfo.type) ) {
						if( unit != null && unit.isAvailable  ) {
							distMin = dist;
							tempEnemy = item;
						}
					}
				}
			}
		}
		if ( tempEnemy == null ) {
			for(int k = 0; k < tempTowers.Count; k++ ) {
				// The loop keeps overwriting, so it ends on the last non-main tower in list order.
				if( tempTowers[k].cardInfo.name != "main" ) {
					tempEnemy = tempTowers[k];
				}
			}
			if( tempEnemy == null ) {
				// This relies on _units holding at least one tower.
				tempEnemy = tempTowers[0];
			}
		}else{
			// A unit target must also be inside the range area; if it is not, the same tower
			// fallback runs.
			if( !targetInRangeArea( this.unitInfo.position, tempEnemy.position) ) {
				tempEnemy = null;
				for(int k = 0; k < tempTowers.Count; k++ ) {
					if( tempTowers[k].cardInfo.name != "main" ) {
						tempEnemy = tempTowers[k];
					}
				}
				// With only the main tower left, the first tower is taken.
				if( tempEnemy == null ) {
					tempEnemy = tempTowers[0];
				}
			}

		}	
		nearestTarget = tempEnemy;
		
		isTargetChanged = false;
		// The flag is also raised when activeTarget was null, so a null-to-null update still
		// counts as a change.
		if( activeTarget != nearestTarget || activeTarget == null ) {
			activeTarget = nearestTarget;
			isTargetChanged = true;
		}
		if( activeTarget != null ) {
			targetPosition = activeTarget.position;
		}else{
			// With no target, player 0 heads for the second player's main tower and the other
			// player for the first player's.
			targetPosition = unitInfo.playerIndex == 0 ? 
				BattleManager.PLAYER2_MAIN_TOWER : 
					BattleManager.PLAYER1_MAIN_TOWER;
		}
	}
}
