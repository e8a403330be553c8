/*
 * Drives a ground unit's combat loop on top of Destroyable. Each frame, once the unit is
 * available, it drops targets that are gone, refreshes the enemy list, advances the reload time
 * and replans its path. It then either faces a target in range and attack-moves, or faces the next
 * waypoint and walks. The path is a list of field-space waypoints that Move consumes from the
 * front; UpdatePath replaces it only between steps, while isMoving is false, and Move asks for a
 * replan after reaching a waypoint. Attacks fire whenever canAttack allows, and each one resets
 * the reload time.
 */
using System.Collections.Generic;
using UnityEngine;


public class Troops : Destroyable
{
    /// <summary>
    /// Waypoints in field coordinates, nearest first; Move removes each one as it is reached.
    /// </summary>
    protected List<Vector2> path;
    /// <summary>
    /// Distance still to cover this frame; it shrinks by each waypoint segment walked.
    /// </summary>
    protected float curDistance;
    protected float stepDistance;
    /// <summary>
    /// Heading toward the next waypoint in radians, from Atan2 of its offset.
    /// </summary>
    protected float stepDirection;
    protected bool needMove;
    /// <summary>
    /// Battle time of the last replan, checked in Move before asking for another.
    /// </summary>
    private float lastPathUpdated;
    /// <summary>
    /// Set when the target changes or a waypoint is reached; UpdatePath acts on it only while the
    /// unit is not mid-step.
    /// </summary>
    private bool needUpdatePath;
    private Vector2 tmpV;
    /// <summary>
    /// Point from which the current partial step is measured; it jumps to each waypoint as that
    /// waypoint is reached.
    /// </summary>
    private Vector2 startPos;

    protected float maxWayLength = 1.0f;
    
    /// <summary>
    /// Gates the grid dump in ShowPath; UpdatePath clears it after every replan.
    /// </summary>
    private bool needShowPath = true;

    public override void Start()
    {
        base.Start();
        // Starts empty, so canMove is false until the first replan supplies waypoints.
        path = new List<Vector2> ();
        _hasPlace = false;
    }

    public override void Update()
    {
        base.Update();

        // Nothing runs until the exit timer in Unit.Update has finished, the unit is alive and the
        // battle is still on.
        if (isAvailable)
        {
            if (!targetIsAvailable)
            {
                activeTarget = null;
            }
            // A target that BattleManager no longer holds is dropped, even if its object still
            // reports itself available.
            if (activeTarget != null && !BattleManager.instance.HasUnit(activeTarget))
            {
                activeTarget = null;
            }
            GetUnits();

            reloadWeapon += Time.deltaTime;
            
            UpdateTargets ();
            // Runs before Move so that a replan lands while isMoving is still false from the
            // previous frame's arrival at a waypoint.
            UpdatePath();

            // In range, the unit turns its body toward the target and counts as placed; otherwise
            // it turns toward its next waypoint and keeps walking.
            if (targetInRangeArea(unitInfo.position, targetPosition))
            {
                rotateToDirection(0, true);
                _hasPlace = true;
                AttackMove();
            }
            else
            {
                rotateToDirection(0);
                _hasPlace = false;
                Move();
            }
            
            if (canAttack())
            {
                Attack();
                reloadWeapon = 0;
            }
            else if (!canMove())
            {
                _hasPlace = true;
                animSelfStop();
            }
        }
    }
    
    protected virtual void UpdatePath()
    {
        if (isTargetChanged)
        {
            needUpdatePath = true;
        }
        if (needUpdatePath && !isMoving)
        {
            needUpdatePath = false;
            lastPathUpdated = GameTimer.instance.GetBattleTimeMs();
            // Units outside the centre aim at a corrected target position. Both branches pass the
            // search radius (range + centre extra) × range factor, e.g. (3 + 0.5) × 1.2 = 4.2.
            if (BattleManager.instance.IsInCenter(unitInfo.position))
            {
                path = BattleManager.instance.FindPath(unitInfo.position, targetPosition, 
                    (range + BattleManager.instance.CenterExtraRange(unitInfo.position)) * BattleManager.instance.RangeFactor(unitInfo.playerIndex, unitInfo.cardInfo.country));
            }
            else
            {
                path = BattleManager.instance.FindPath(unitInfo.position, BattleManager.instance.CenterPosCorrection(targetPosition), 
                    (range + BattleManager.instance.CenterExtraRange(unitInfo.position)) * BattleManager.instance.RangeFactor(unitInfo.playerIndex, unitInfo.cardInfo.country));
            }

            bool pathOldStart = false;
            // Drops leading waypoints closer than 0.2 to the unit, so the first step does not
            // begin by turning toward the spot the unit already stands on.
            while (path.Count > 0 && !pathOldStart)
            {
                stepDistance = Vector2.Distance(unitInfo.position, path[0]);
                if (stepDistance < 0.2f)
                {
                    path.RemoveAt(0);
                }
                else
                {
                    pathOldStart = true;
                }
            }
            needShowPath = false;
            // Resets the step state so the next Move starts fresh from the first remaining
            // waypoint.
            ClearMove();
        }
    }

    /// <summary>
    /// Builds a grid at pathfinding scale and writes each waypoint's index + 1 into its cell. It
    /// logs one text row per grid row: '_' for an empty cell, the last digit of the number, or '*'
    /// for a multiple of 10. For example, waypoint index 9 shows '*' and index 11 shows '2'.
    /// </summary>
    private void ShowPath()
    {
        if (needShowPath)
        {
            int fieldSizeR = BattleManager.FIELD_SIZE.r * BattleManager.FIELD_SCALE;
            int fieldSizeC = BattleManager.FIELD_SIZE.c * BattleManager.FIELD_SCALE;
            int[,] field = new int[fieldSizeR,fieldSizeC];

            string prnString = "PATH player=" + unitInfo.playerIndex + " card=" + unitInfo.cardInfo.name + "\n";
            for (int r = 0; r < fieldSizeR; ++r)
            {
                for (int c = 0; c < fieldSizeC; ++c)
                {
                    field[r,c] = 0;
                }
            }
            for (int i = 0; i < path.Count; ++i)
            {
                Point p = BattleManager.instance.pf.Vector2ToPoint(path[i]);
                field[p.r,p.c] = i + 1;
            }
            for (int r = 0; r < fieldSizeR; ++r)
            {
                for (int c = 0; c < fieldSizeC; ++c)
                {
                    if (field[r,c] == 0)
                    {
                        prnString += "_";
                    }
                    else if (field[r,c]%10 == 0)
                    {
                        prnString += "*";
                    }
                    else
                    {
                        prnString += "" + field[r,c]%10;
                    }
                }
                prnString += "\n";
            }
            Debug.Log(prnString);
        }
    }

    protected virtual void AttackMove()
    {
    }

    public override void init() {
        base.init();
        setDirection();
        type   = _unitInfo.cardInfo.type;
        target = _unitInfo.cardInfo.target;
        speed  = _unitInfo.cardInfo.speed;
        hit_speed  = _unitInfo.cardInfo.hit_speed; 
        damage = _unitInfo.cardInfo.damage;
        // Reload starts at the full hit_speed instead of at zero.
        reloadWeapon= _unitInfo.cardInfo.hit_speed;

        // Raises the health slider and the level image by the sprite's height so they sit above
        // it; with no sprite their positions stay as they are.
        if (selfSprite != null)
        {
            slider.transform.localPosition = new Vector2(slider.transform.localPosition.x, slider.transform.localPosition.y + selfSprite.sprite.bounds.size.y);
            imageLevel.transform.localPosition = new Vector2(imageLevel.transform.localPosition.x, imageLevel.transform.localPosition.y + selfSprite.sprite.bounds.size.y);
        }
        else
        {
            slider.transform.localPosition = new Vector2(slider.transform.localPosition.x, slider.transform.localPosition.y);
            imageLevel.transform.localPosition = new Vector2(imageLevel.transform.localPosition.x, imageLevel.transform.localPosition.y);
        }
    }

    protected virtual void Attack()
    {
        if (activeTarget != null)
        {
            // Both damages are scaled by the country factor and truncated to int, e.g. 10 × 1.05 =
            // 10.5 becomes 10.
            int damage = (int)(unitInfo.cardInfo.damage * BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country));
            int damageForCrown = (int)(unitInfo.cardInfo.crown_damage * BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country));
            Destroyable target = activeTarget.unit as Destroyable;
            if (target != null && target.isAvailable)
            {
                animSelfStop();
                animFirePlay();

                target.MakeDamage(damage, damageForCrown);
                reloadWeapon = 0;
            }
            else
            {
                // Reached when the target's unit is not a Destroyable or is no longer available;
                // no damage is dealt.
                Debug.Log("WARNING UNIT = NULL " + activeTarget.cardInfo.name);
            }
        }
    }

    protected virtual void ClearMove()
    {
        curDistance = 0;
        stepDistance = 0;
        isMoving = false;
    }
    
    /// <summary>
    /// Advances along the path by speed × speed factor × deltaTime this frame, passing through as
    /// many waypoints as that distance covers.
    /// </summary>
    protected virtual void Move()
    {
        if (canMove())
        {
            if (!isMoving)
            {
                // On the first step after a stop, switches from the fire animation to the movement
                // animation.
                stepDistance = Vector2.Distance(unitInfo.position, path[0]);
                animFireStop();
                animSelfPlay();
            }

            float stepDelta = speed * BattleManager.instance.SpeedFactor(unitInfo.playerIndex, unitInfo.cardInfo.country);
            float time = Time.deltaTime;
            isMoving = true;
            curDistance = stepDelta * time;
            startPos = unitInfo.position;

            // Example: with 0.1 to cover and the next waypoint 0.04 away, the unit snaps onto that
            // waypoint, removes it and has 0.06 left for the next. If that one is 0.5 away, the
            // unit moves 0.06 along its heading and the subtraction ends the loop.
            while (curDistance > 0 && path.Count > 0)
            {
                stepDistance = Vector2.Distance(startPos, path[0]);

                tmpV = path[0] - unitInfo.position;
                stepDirection = Mathf.Atan2(tmpV.y, tmpV.x);

                if (curDistance > stepDistance)
                {
                    // Clearing isMoving here lets UpdatePath replan on the next frame; Move sets
                    // it again on its next call.
                    isMoving = false;
                    startPos = path[0];
                    unitInfo.position = startPos;
                    path.RemoveAt(0);

                    if (GameTimer.instance.GetBattleTimeMs() - lastPathUpdated > 0.5f)
                    {
                        needUpdatePath = true;
                    }
                }
                else
                {
                    unitInfo.position.x = startPos.x + curDistance * Mathf.Cos(stepDirection);
                    unitInfo.position.y = startPos.y + curDistance * Mathf.Sin(stepDirection);
                }
                curDistance -= stepDistance;
            }

            // Only the field position is stepped; the scene transform follows here, offset by
            // deltaPos.
            gameObject.transform.position = MyGame.instance.FieldToScenePosition(unitInfo.position + unitInfo.deltaPos);
        }
    }

    private bool canMove()
    {
        // True with two or more waypoints, or with one that is not exactly at the unit's position;
        // Move relies on this when it reads path[0].
        return path.Count > 1 || (path.Count == 1 && Vector2.Distance(path[0], unitInfo.position) > 0);
    }

    /// <summary>
    /// Rotations start only when no tween is running on that object, so a turn in progress is never
    /// restarted each frame.
    /// </summary>
    protected override void rotateToDirection(float angle = 0, bool IsTarget = false, float delay = 0.1f)
    {
        if (hasCannon)
        {
            if (!LeanTween.isTweening(headGO))
            {
                // The direction is the unit minus the target, and Atan2(x, y) measures the angle
                // from the +y axis. So a target straight below the unit gives Atan2(0, 1) = 0
                // degrees.
                Vector2 directionForRotate = unitInfo.position - targetPosition;
                LeanTween.rotateZ(headGO, Mathf.Atan2(directionForRotate.x, directionForRotate.y) * Mathf.Rad2Deg - selfSprite.gameObject.transform.rotation.z, delay);
            }
        }
        
        if (IsTarget)
        {
            if (!LeanTween.isTweening(selfSprite.gameObject))
            {
                Vector2 directionForRotate = unitInfo.position - targetPosition;
                float angleForRotate = Mathf.Atan2(directionForRotate.x, directionForRotate.y) * Mathf.Rad2Deg - selfSprite.gameObject.transform.rotation.z;
                LeanTween.rotateZ(selfSprite.gameObject, angleForRotate, delay);
            }
        }
        else
        {
            // Without a target in range the body faces the next waypoint; with an empty path it
            // keeps its current rotation.
            if (path.Count > 0)
            {
                if (!LeanTween.isTweening(selfSprite.gameObject))
                {
                    Vector2 directionForRotate = unitInfo.position - path[0];
                    float angleForRotate = Mathf.Atan2(directionForRotate.x, directionForRotate.y) * Mathf.Rad2Deg - selfSprite.gameObject.transform.rotation.z;
                    LeanTween.rotateZ (selfSprite.gameObject, angleForRotate, delay);
                }
            }
        }
    }
}
