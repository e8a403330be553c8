/*
 * Runs a barracks building that, while alive, spawns soldiers from its card data at a fixed
 * battle-time interval. init calls the base init, reads the spawn settings and side, and records
 * the current battle time. Update compares the elapsed time with spawnTime every frame and calls
 * createSoldiers when it is due.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class Baraks : Building {
	private string  spawnUnit;
	private int     spawnLevel;
	private float   spawnTime;
	private int     spawnCount;
	private int     playerIndex;
	/// <summary>
	/// Battle time of the last scheduled spawn.
	/// </summary>
	private float time;
	public Baraks () {
	}
	public override void Start () {
		deathSound.Clear();
		deathSound.Add(NTSound.GetSound("baraksKill"));
		deathSound[0].audioSource.loop = false;
		base.Start();
	}
	public override void init(){
		base.init();
		spawnTime = _unitInfo.cardInfo.spawn_time;
		spawnLevel = _unitInfo.cardInfo.spawn_level;
		spawnUnit = _unitInfo.cardInfo.spawn_unit;
		spawnCount = _unitInfo.cardInfo.spawn_count;
		side = BattleManager.instance.GetSide(unitInfo);
		playerIndex = unitInfo.playerIndex;
		time = GameTimer.instance.GetBattleTimeMs();
	}
	public override void Update () {
		base.Update();
		if (isAlive){
			if(GameTimer.instance.GetBattleTimeMs() - time >= spawnTime){
				// Adding spawnTime rather than taking the current time keeps spawns on a fixed
				// grid. With spawnTime 5000 and a frame at 5030, the next spawn is due at 10000,
				// not 10030. At most one spawn happens per frame.
				time += spawnTime;
				createSoldiers();
			}
		}
	}
	protected override void KillUnit(float delay = 1f) {
		selfExplode.Play(true);
		deathSound[0].Play();
		base.KillUnit(delay);
	}
	private void createSoldiers(){
		CardInfo army = CardsFactory.instance.GetCardInfo(spawnUnit, spawnLevel, 0f);
		Vector2 pos = new Vector2();
		pos.x = unitInfo.position.x;
		// Spawn one cell in front: y-1 for player 0 and y+1 for player 1.
		pos.y = unitInfo.playerIndex == 0 ? unitInfo.position.y - 1 : unitInfo.position.y + 1;
		List<UnitInfo> _list = CardsFactory.instance.GetUnitInfo(playerIndex, army, pos, spawnCount);
		BattleManager.instance.MakeMove(new CardMove(_list, GameTimer.instance.GetBattleTimeMs()), 0);
		if(playerIndex == 0)
			UnitFactory.instance.CreateUnits(_list, spawnCount);
	}
}
