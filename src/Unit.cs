/*
 * Base component for battle units. Assigning unitInfo runs init, which copies card stats and
 * fetches the opposing player's units on this unit's side. Update holds the unit back until its
 * birth time, showing the exit timer, then marks it inited; isAvailable combines that with being
 * alive and the battle still running. KillUnit removes the unit from BattleManager, refreshes the
 * opponent's score label and destroys the object after a delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Unit : MonoBehaviour {

    [Header ("_[Main] {Unit_Class}", order = 1)]
    [Header ("_______{Unit_Class}______________", order = 0)]
    public SpriteRenderer selfSprite;

    [SerializeField]
    protected bool hasCannon;

    protected bool  isMoving;

    [Header ("_[Animations] {Unit_Class}")]
    public Animator selfAnimation;
    public Animator headAnimation;
    public ParticleSystem[] fireAnimation;

    [Header("_[Exit timer] {Unit_Class}")]
    public Image exitTimer;
    public GameObject exitArrow;
    /// <summary>
    /// The opposing player's units on this side, refreshed by GetUnits.
    /// </summary>
    protected List<UnitInfo> _units;
    
    private string  _name;      // имя
    private int     _side;      // сторона - Number
    private int     _cost;      // стоимость
    private int     _count;     // количество
    private int     _level;     // уровень
    private string  _type;      // тип
    private string  _target;    // цель
    private float    _speed;     // скорость
    private float    _hit_speed; // время перезарядки
    private int     _damage;    // урон
    private float    _range;     // дальность атаки
    
    protected bool isInited;
    /// <summary>
    /// Cleared by KillUnit, which makes isAvailable false at once.
    /// </summary>
    protected bool isAlive;
    protected List<NTSound> attackSound = new List<NTSound>();
    protected List<NTSound> moveSound = new List<NTSound>();
    
    #region Properties

    public string name
    {
        get { return _name; }
        set { _name = value; }
    }
    
    public int side
    {
        get { return _side; }
        set { _side = value; }
    }
    
    public int cost
    {
        get { return _cost; }
        set { _cost = value; }
    }
    
    public int count
    {
        get { return _count; }
        set { _count = value; }
    }
    
    public int level
    {
        get { return _level; }
        set { _level = value; }
    }
    
    public string type
    {
        get { return _type; }
        set { _type = value; }
    }
    
    public string target
    {
        get { return _target; }
        set { _target = value; }
    }
    
    public float speed
    {
        get { return _speed; }
        set { _speed = value; }
    }
    
    public float hit_speed
    {
        get { return _hit_speed; }
        set { _hit_speed = value; }
    }
    
    public int damage
    {
        get { return _damage; }
        set { _damage = value; }
    }

    public float range
    {
        get { return _range; }
        set { _range = value; }
    }

    public UnitInfo unitInfo
    {
        get { return _unitInfo; }
        // Every assignment reruns init, so the assigned value needs a cardInfo.
        set { 
            _unitInfo = value;
            init();
        }
    }

	protected UnitInfo _unitInfo = null;
    /// <summary>
    /// The enemy this unit currently aims at; targetIsAvailable checks that enemy's unit.
    /// </summary>
    protected UnitInfo activeTarget = null;

    #endregion

    #region MonoBehaviour
    public virtual void init()
    {
        this.name = _unitInfo.cardInfo.name;
        this.side = BattleManager.instance.GetSide(unitInfo);
        this.level = _unitInfo.cardInfo.level;
        this.range = _unitInfo.cardInfo.range;
        isAlive = true;
        GetUnits();
    }

    private bool firstTime = true;

    public bool isAvailable
    {
        get
        {
            // False until Update sees the birth time pass, and false again after death or once the
            // battle is finished.
            return isInited && isAlive && !BattleManager.instance.isBattleFinished;
        }
    }

    protected virtual void GetUnits()
    {
        // 1 - playerIndex picks the other of the two players, e.g. player 0 gets player 1's units.
        _units = BattleManager.instance.GetPlayerUnits (1 - unitInfo.playerIndex, side);
    }

    protected virtual void KillUnit(float delay = 1.0f)
    {
        // Cleared first so that isAvailable is false for anything that runs before the object is
        // destroyed.
        isAlive = false;
        ClearCells();
        BattleManager.instance.KillUnit(unitInfo);
        // A kill scores for the opponent, so the opponent's label is rewritten from
        // BattleManager's score.
        MyGame.instance.Score [1 - unitInfo.playerIndex].text = BattleManager.instance.GetPlayerScore (1 - unitInfo.playerIndex) + string.Empty;
        Destroy (gameObject, delay);
    }

    protected virtual void ClearCells() {
        
    }

    public virtual void Start () {
        animFireStop();
        animSelfStop();
    }
    
    public virtual void Update()
    {
        // Until unitInfo is assigned the unit does nothing; once the birth time has passed, this
        // branch never runs again.
        if (firstTime) {
            if (unitInfo == null)
            {
                return;
            }
            // Negative while the birth time is still ahead; the part of the exit time still to
            // run drives the timer fill and the arrow's rotation.
            float exitTime = (float)(GameTimer.instance.GetGlobalTimeMs () - unitInfo.bornGlobalTimeMs);
            if (exitTime < 0) {
                // E.g. born at 5000, now 4000 and exit_time 2000 gives a fill of 1000 / 2000 =
                // 0.5.
                updateExitTimer(-exitTime / unitInfo.cardInfo.exit_time);
            } else {
                endExitTimer();
                isInited = true;
                firstTime = false;
            }
        }
    }

    protected virtual void updateExitTimer(float val)
    {
        if (exitTimer != null)
        {
            if (!exitTimer.gameObject.activeSelf)
            {
                exitTimer.gameObject.SetActive(true);
            }
            exitTimer.fillAmount = val;
            if (exitArrow != null)
            {
                // Turns the arrow through a full circle over the whole fill, e.g. a fill of 0.25
                // rotates it -90 degrees.
                exitArrow.transform.localRotation = Quaternion.Euler(0, 0, -val*360);
            }
        }
    }

    protected virtual void endExitTimer()
    {
        if (exitTimer != null)
        {
            exitTimer.gameObject.SetActive(false);
        }
    }

    protected bool targetIsAvailable {
        get
        {
            if (activeTarget == null)
            {
                return false;
            }
            // False when there is no target, when its unit is not a Destroyable, or when that unit
            // is no longer available.
            Destroyable target = activeTarget.unit as Destroyable;
            if (target != null && target.isAvailable)
            {
                return true;
            }
            return false;
        }
    }

    public virtual void animFirePlay() {}
    public virtual void animFireStop() {}
    public virtual void animSelfPlay() {}
    public virtual void animSelfStop() {}

    public virtual void AnimationInit()
    {
        
    }


    /// <summary>
    /// Whether the unit counts as standing in place; Troops updates it every frame.
    /// </summary>
    protected bool _hasPlace = true;

    public bool HasPalce()
    {
        return _hasPlace;
    }
    #endregion

}
