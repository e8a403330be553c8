/*
 * Each frame while available, a tower drops a target that is gone, refreshes the unit list and
 * advances its reload time. It then picks the nearest available matching unit within 1.1 times its
 * range, turns its head and attacks when canAttack allows. Incoming crown damage is ignored.
 * Player 1 towers start with their head turned 180 degrees.
 */
using UnityEngine;
public class Tower : Destroyable {
	float timerPosition;
	public Tower () {	}
	public override void Start() {		
		base.Start();
	}
	public override void MakeDamage(int damage, int crown_damage) {
		// Crown damage is passed on as 0, so towers take none through this path.
		base.MakeDamage(damage, 0);
	}
	protected override void KillUnit(float delay=1f) {
		animFireStop();
		selfExplode.Play(true);
		// The integer Random.Range picks any index from 0 to Count - 1, so at least one death
		// sound must be loaded.
		deathSound[UnityEngine.Random.Range(0, deathSound.Count)].Play();

		base.KillUnit(delay);
	}
	protected override void UpdateTargets() {
		// The 1.1 factor adds a margin: range 5 accepts targets closer than 5.5.
		float distMin = range * 1.1f;
		
		UnitInfo tempEnemy = null;
		foreach(UnitInfo item in _units) {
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
		nearestTarget = tempEnemy;
		
		isTargetChanged = false;
		if( activeTarget != nearestTarget || activeTarget == null ) {
			activeTarget = nearestTarget;
			isTargetChanged = true;
		}
		if( activeTarget != null ) {
			targetPosition = activeTarget.position;
		}else{
			// With no target, the tower aims at its own position.
			targetPosition = unitInfo.position;
		}
	}
	protected void Attack () {
		if ( activeTarget != null) {
			Destroyable enemy = activeTarget.unit as Destroyable;
			if (enemy != null) {
				if(enemy.isAvailable){
					// Both scaled damages are cast to int, which drops fractions: 10 at factor
					// 1.25 deals 12.
					enemy.MakeDamage((int)(unitInfo.cardInfo.damage*BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country)),(int)(unitInfo.cardInfo.crown_damage*BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country)));
					animFirePlay();
				}
			}
		}
	}
	public override void Update() {
		base.Update();
		if( isAvailable ){
			if(!targetIsAvailable ) {
				activeTarget = null;
			}
			
			if(activeTarget != null && !BattleManager.instance.HasUnit(activeTarget) ) {
				activeTarget = null;
			}

			GetUnits();

			reloadWeapon += Time.deltaTime;
			UpdateTargets();
			
			rotateToDirection(0, false, 0.1f);
			
			if( canAttack() ) {
				Attack();
				// Reload time restarts from zero after each attack.
				reloadWeapon = 0;
			}
		}
	}
	protected override void rotateToDirection(float angle = 0, bool IsTarget = false, float delay = 0.3f) {
		Vector2 dir = unitInfo.position - targetPosition;
		// Atan2 takes x first, so the angle is measured from the y axis: dir (1, 0) gives 90
		// degrees and dir (0, 1) gives 0.
		float degree = Mathf.Atan2(dir.x,dir.y) * 180 /Mathf.PI;
		
		// Without a target, player 0 faces 0 degrees and the other player faces -180.
		if(activeTarget == null) {
			if( unitInfo.playerIndex == 0 ) {
				degree = 0;
			}else{
				degree = -180;
			}
		}
		// A new turn starts only when no tween is running on the head, so a turn already under way
		// is allowed to finish.
		if (!LeanTween.isTweening(headGO)) {
			LeanTween.rotateZ(headGO, degree, delay).setOnComplete(delegate() {
				LeanTween.cancel(headGO);
			});
		}
	}
	public override void init() {
		base.init();
		
		type = _unitInfo.cardInfo.type;
		target = _unitInfo.cardInfo.target;
		hit_speed = _unitInfo.cardInfo.hit_speed;
		damage = _unitInfo.cardInfo.damage;
		range = _unitInfo.cardInfo.range;
		reloadWeapon = _unitInfo.cardInfo.hit_speed;
		
		setDirection();
	}

	protected override void setDirection() {
		// Only player 1 needs a turned head; the null check covers towers without a head object.
		if(unitInfo.playerIndex == 1 && headGO != null){
			headGO.transform.rotation = Quaternion.Euler(0f, 0f, 180);
		}
	}
}
