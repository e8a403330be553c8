/*
 * Runs a support air strike as a timed sequence. When the exit timer ends, supportGo is raised,
 * and the next Update clears it and calls doEffect. doEffect drops four small bombs that only play
 * effects, re-invoking itself after random pauses. GoBomb then drops the main bomb, which damages
 * opposing units around the unit, removes the unit from battle and destroys its object.
 */
using UnityEngine;

public class AirStrike : Support {

    [Header("_______{AirStrike_Class}_______", order = 0)]
    [Header("_[Main] {AirStrike_Class}", order = 1)]
    public GameObject bomb;
    public ParticleSystem Efbomb;
    public GameObject[] bombs;
    public ParticleSystem[] Efbombs;

	/// <summary>
	/// This flag is set by endExitTimer and cleared by the Update that reacts to it, so the bombing
	/// sequence starts only once.
	/// </summary>
	bool _supportGo;
	public bool supportGo
    {
        get
        {
            return _supportGo;
        }
        set
        {
            _supportGo = value;
        }
    }
    /// <summary>
    /// Counts the small bombs dropped so far and indexes bombs and Efbombs, so both arrays need at
    /// least four entries.
    /// </summary>
    int droppedBombs;

    public override void Start()
    {
        moveSound.Clear();
        attackSound.Clear();
        moveSound.Add(NTSound.GetSound("air_strikeMove"));
        moveSound[0].audioSource.loop = false;
        attackSound.Add(NTSound.GetSound("air_strikeAttack"));
        attackSound[0].audioSource.loop = false;
        base.Start();
    }

    public override void init()
    {
        base.init();
        areaRadius = _unitInfo.cardInfo.area_radius;
        crownDamage = _unitInfo.cardInfo.crown_damage;
        damage = _unitInfo.cardInfo.damage;
    }

    public override void Update()
    {
        // Once the battle is finished, each frame only stops the sounds and skips both base Update
        // and the strike trigger.
        if(BattleManager.instance.isBattleFinished) 
        {
            moveSound[0].Stop();
            attackSound[0].Stop();
            return;
        }
        base.Update();
        if(supportGo) 
        {
            supportGo = false;
            doEffect();
        }
    }

    // The strike starts once its exit timer has run.
    protected override void endExitTimer()
    {
        base.endExitTimer();
        supportGo = true;
    }

    override protected void doEffect()
    {
        float randomX;
        float randomY;
        float waiter;
        // After the fourth small bomb, doEffect runs GoBomb instead.
        if( droppedBombs < 4 )
        {
            // Each small bomb moves by up to 0.45 units on each axis from its placed position
            // before its one-second shrink tween starts.
            randomX = Random.Range(-0.45f , 0.45f);
            randomY = Random.Range(-0.45f , 0.45f);
            // The index is copied into a local so each tween callback keeps its own bomb after
            // droppedBombs is incremented.
            int bombIndex = droppedBombs;
            bombs[bombIndex].transform.position = new Vector2(bombs[bombIndex].transform.position.x + randomX , bombs[bombIndex].transform.position.y  + randomY);
            bombs[bombIndex].GetComponent<SpriteRenderer>().enabled = true;
            Efbombs[bombIndex].Stop(true);
            moveSound[0].Play();
            LeanTween.scale(bombs[bombIndex] , new Vector2(0.5f , 0.5f), 1f).onComplete = ()=> { attackSound[0].Play(); bombs[bombIndex].GetComponent<SpriteRenderer>().enabled = false; Efbombs[bombIndex].Play(true); };
            droppedBombs += 1;
            waiter = Random.Range(0.1f, 0.35f);
            // Invoking by name calls doEffect again after 0.1 to 0.35 seconds until droppedBombs
            // reaches 4. With pauses of 0.2, 0.3, 0.1 and 0.25 seconds, the main bomb drops about
            // 0.85 seconds after the first.
            Invoke("doEffect" , waiter);
        }
        else
        {
            GoBomb();
        }
    }

    virtual protected void GoBomb()
    {

            bomb.GetComponent<SpriteRenderer>().enabled = true;
            Efbomb.Stop(true);
            moveSound[0].Play();
            LeanTween.scale(bomb , new Vector2(0.5f , 0.5f), 1f).onComplete = ()=> 
            { 
                attackSound[0].Play(); 
                bomb.GetComponent<SpriteRenderer>().enabled = false;
                Efbomb.Play(true);
                // Damage is applied only when the one-second tween completes, and the area is
                // centred on the strike unit's own position, scaled by the area factor plus 0.5.
                enemies = BattleManager.instance.GetPlayerUnitsInArea(1-unitInfo.playerIndex, unitInfo.position, areaRadius*BattleManager.instance.AreaFactor(unitInfo.playerIndex, unitInfo.cardInfo.country) + 0.5f);
         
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
                                    unit.MakeDamage((int)(unitInfo.cardInfo.damage*BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country)),(int)(unitInfo.cardInfo.crown_damage*BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country)));
                                }
                            }
                        }
                    }
                }
                // The unit is removed from battle right after dealing damage, while its GameObject
                // is destroyed two seconds later rather than at once.
                BattleManager.instance.KillUnit(unitInfo);
                moveSound[0].Stop();
                Destroy(gameObject, 2f);
            };
         
    }

}
