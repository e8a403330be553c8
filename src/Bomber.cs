/*
 * Adds area damage to Troops: each attack damages every matching, available enemy within a radius
 * of the target position, then switches animation from moving to firing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class Bomber : Troops {

	private List<UnitInfo> enemies;
	protected float areaRadius = 1f;

	public Bomber () {
	}
	public override void init(){
		base.init();
		areaRadius = _unitInfo.cardInfo.area_radius;
	}
	protected override void Attack(){
		// The radius is area_radius times the country area factor, plus 0.5. For example, radius 1
		// with factor 1.2 gives 1.7.
		enemies = BattleManager.instance.GetPlayerUnitsInArea(1 - unitInfo.playerIndex, targetPosition, areaRadius * BattleManager.instance.AreaFactor(unitInfo.playerIndex, unitInfo.cardInfo.country) + 0.5f);
		foreach (UnitInfo oneMan in enemies){
			if ((BattleManager.instance.MatchTargetAndType(unitInfo.cardInfo.target, oneMan.cardInfo.type)) && oneMan!=null){
				Destroyable dest = oneMan.unit as Destroyable;
				if (dest != null && dest.isAvailable){
					// Damage and crown damage are each scaled by the same country factor, then
					// truncated to int.
					dest.MakeDamage((int)(unitInfo.cardInfo.damage * BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country)), (int)(unitInfo.cardInfo.crown_damage * BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country)));
				}
			}
		}
		animSelfStop();
		animFirePlay();
	}
}
