/*
 * Gives an air unit an area attack. Each Attack call gathers opposing units within the card's area
 * radius of targetPosition. Every available Destroyable unit whose type the card can target then
 * takes damage and crown damage, both scaled by the owner's damage factor.
 */
using System.Collections.Generic;
using UnityEngine;

public class AirBomber : AirStriker {
    List<UnitInfo> enemies;
    protected float areaRadius = 1.0f;

    public override void init()
    {
        base.init();
        areaRadius = _unitInfo.cardInfo.area_radius;
    }

    override protected void Attack()
    {
        // The search radius is the area radius times the side's area factor plus a 0.5 margin, so
        // radius 1 with factor 1.2 gives 1.7; 1 minus playerIndex picks the other side for indices
        // 0 and 1.
        enemies = BattleManager.instance.GetPlayerUnitsInArea(1-unitInfo.playerIndex, targetPosition, areaRadius*BattleManager.instance.AreaFactor(unitInfo.playerIndex, unitInfo.cardInfo.country) + 0.5f);
         
        for (int i = 0; i < enemies.Count; i ++)
        {
            if (BattleManager.instance.MatchTargetAndType(unitInfo.cardInfo.target, enemies[i].cardInfo.type))
            {
                if (enemies[i] != null)
                {
                    Destroyable unit = enemies[i].unit as Destroyable;
                    if (unit != null)
                    {
                        if (unit.isAvailable)
                        {
                            // The fire animation is replayed once for each unit hit, so it does
                            // not play when the area holds no valid target.
                            animSelfStop();
                            animFirePlay();
                            // The int casts truncate, so damage 10 with factor 1.25 deals 12.
                            unit.MakeDamage((int)(unitInfo.cardInfo.damage*BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country)),(int)(unitInfo.cardInfo.crown_damage*BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country)));
                        }
                    }
                }
            }
        }
    }
}
