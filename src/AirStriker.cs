/*
 * Flies an air unit in curves toward its target. While it is farther than turnRadius, it heads
 * beside the straight line; once inside, it circles the target at its current distance. Each Move
 * step advances speed times frame time, turns the sprite and shadow to the new heading, and maps
 * the field position to the scene. Attack movement reuses Move, and a target change clears the
 * move.
 */
using UnityEngine;

public class AirStriker : Troops {
    [Header("_[Main] {AirStriker_Class}", order = 1)]
    [Header("_______{AirStriker_Class}_______", order = 0)]
    public GameObject selfShadow;
    Vector2 oldPosition;
    protected float turnRadius = 2.0f;
    float newDirection;
    public override void init()
    {
        base.init();
        // oldPosition starts one unit behind the spawn point (+y for player 0, -y otherwise), and
        // the first heading points toward -y or +y to match.
        oldPosition = new Vector2(unitInfo.position.x, unitInfo.position.y);
        if (unitInfo.playerIndex == 0)
        {
            oldPosition.y++;
            newDirection = -Mathf.PI * 0.5f;
        }
        else
        {
            oldPosition.y--;
            newDirection = Mathf.PI * 0.5f;
        }
    }

    override protected void AttackMove()
    {
        Move();
    }

    override protected void Move()
    {
        Vector2 dir = new Vector2();
        Vector2 dPos;
        if (!isMoving) stepDistance = 1;
        float speedF = speed*BattleManager.instance.SpeedFactor(unitInfo.playerIndex, unitInfo.cardInfo.country);
        float deltaTime = Time.deltaTime;
        isMoving = true;
        float d = getDistance(unitInfo.position, targetPosition);

        dPos = targetPosition - unitInfo.position;
        stepDirection = Mathf.Atan2(dPos.y, dPos.x);
        if (d > turnRadius)
        {
            dir.x = dPos.x;
            dir.y = dPos.y;
            dir.Normalize();
            // Adding the left normal (-dir.y, dir.x) times turnRadius aims beside the target. For
            // a target 4 units along +x with turnRadius 2, dPos becomes (4, 2), a heading of about
            // 26.6 degrees.
            dPos = new Vector2(dPos.x-dir.y*turnRadius, dPos.y + dir.x*turnRadius);
            stepDirection = Mathf.Atan2(dPos.y, dPos.x);
            newDirection = stepDirection;
            oldPosition.x = unitInfo.position.x;
            oldPosition.y = unitInfo.position.y;
            unitInfo.position.x += speedF*deltaTime*Mathf.Cos(newDirection);
            unitInfo.position.y += speedF*deltaTime*Mathf.Sin(newDirection);
        }
        else
        {
            dPos = unitInfo.position - targetPosition;
            float direction = Mathf.Atan2(dPos.y, dPos.x);
            // Inside the radius, the angle around the target drops by arc length over turnRadius
            // each frame, giving a clockwise orbit at unchanged distance.
            direction -= speedF*deltaTime/turnRadius;
            oldPosition.x = unitInfo.position.x;
            oldPosition.y = unitInfo.position.y;
            unitInfo.position.x = targetPosition.x + Mathf.Cos(direction)*dPos.magnitude;
            unitInfo.position.y = targetPosition.y + Mathf.Sin(direction)*dPos.magnitude;
            dPos = unitInfo.position - oldPosition;
            newDirection = Mathf.Atan2(dPos.y, dPos.x);
        }
        curDistance += speedF*deltaTime;
        stepDirection = newDirection;
        rotateToDirection(stepDirection);
        gameObject.transform.position = MyGame.instance.FieldToScenePosition(unitInfo.position);

        // isMoving stays true until a step of 1 unit has been covered, and any overshoot carries
        // into the next step.
        if (curDistance >= stepDistance) 
        {
            isMoving = false;
            curDistance -= stepDistance;
        }
    }

    override protected bool targetInRangeArea(Vector2 pos, Vector2 targetPos)
    {
        // Range is the straight-line distance compared against range times the range factor, plus
        // a 0.5 margin.
        return getDistance(pos, targetPos) <= range*BattleManager.instance.RangeFactor(unitInfo.playerIndex, unitInfo.cardInfo.country) + 0.5f;
    }

    override protected float getDistance(Vector2 pos, Vector2 targetPos)
    {
        return Vector2.Distance(pos, targetPos);
    }

    override protected void rotateToDirection(float angle = 0f, bool IsTarget = false, float delay = 0.1f)
    {
        // The heading in radians becomes a Z rotation with a quarter-turn offset and a flipped
        // sign, so heading 0 gives -90 degrees.
        selfSprite.transform.rotation = Quaternion.Euler(0f, 0f, -(angle + Mathf.PI*0.5f)*Mathf.Rad2Deg);
        if (selfShadow != null)
        {
            selfShadow.transform.rotation = Quaternion.Euler(0f, 0f, -(angle + Mathf.PI*0.5f)*Mathf.Rad2Deg);
        }
        if (LeanTween.isTweening(selfSprite.gameObject))
        {
            LeanTween.cancel(selfSprite.gameObject);
        }
        LeanTween.rotateZ(selfSprite.gameObject, selfSprite.transform.eulerAngles.z, delay);
    }

    override protected void UpdatePath()
    {
        if (isTargetChanged)
        {
            ClearMove();
        }
    }
   
}
