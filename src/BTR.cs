/*
 * Runs the BTR unit, which animates like BT7 but spawns a group of soldiers when it dies. init
 * copies the spawn unit, level and count and the owner index from the card data before the base
 * init. KillUnit stops animation, calls createSoldiers, then plays the explosion and death sound
 * and calls the base KillUnit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class BTR : Troops {
	private string spawnUnit;
	private int spawnLevel;
	private int spawnCount;
	private int playerIndex;
	public BTR () {
	}
	public override void Start () {
		moveSound.Clear();
		attackSound.Clear();
		deathSound.Clear();
		moveSound.Add(NTSound.GetSound("BTRMove"));
		moveSound[0].audioSource.loop = true;
		attackSound.Add(NTSound.GetSound("BTRAttack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("BTRKill"));
		deathSound[0].audioSource.loop = false;
		base.Start();
	}
	public override void Update () {
		base.Update();
	}
	public override void init(){
		// These values are cached here because createSoldiers only runs at death.
		spawnLevel = _unitInfo.cardInfo.spawn_level;
		spawnUnit = _unitInfo.cardInfo.spawn_unit;
		spawnCount = _unitInfo.cardInfo.spawn_count;
		playerIndex = unitInfo.playerIndex;
		base.init();
	}
	protected override void KillUnit(float delay = 1f){
		animFireStop();
		animSelfStop();
		createSoldiers();
		selfExplode.Play(true);
		deathSound[0].Play();
		base.KillUnit(delay);
	}
	private void createSoldiers(){
		CardInfo army = CardsFactory.instance.GetCardInfo(spawnUnit, spawnLevel, 0f);
		Vector2 pos = new Vector2();
		pos.x = unitInfo.position.x;
		// Soldiers appear one cell ahead of the vehicle: lower y for player 0 and higher y for
		// player 1. For example, a player 1 BTR at y=5 spawns them at y=6.
		pos.y = unitInfo.playerIndex == 0 ? unitInfo.position.y - 1 : unitInfo.position.y + 1;
		List<UnitInfo> _list = CardsFactory.instance.GetUnitInfo(playerIndex, army, pos, spawnCount);
		// The spawn is submitted as a card move stamped with the current battle time. Unit objects
		// are also created directly only when playerIndex is 0.
		BattleManager.instance.MakeMove(new CardMove(_list, GameTimer.instance.GetBattleTimeMs()), 0);
		if(playerIndex == 0)
			UnitFactory.instance.CreateUnits(_list, spawnCount);
	}
	public override void animFireStop(){
		for(int i = 0; i < fireAnimation.Length; i++){
			fireAnimation[i].Stop(true);
		}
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
