/*
 * Base for units with hit points, a health bar, targeting and a power-up outline. init takes hp
 * from the card and sizes the bars. MakeDamage scales incoming damage by defense, clamps hp at
 * zero, mirrors it into unitInfo and kills the unit at zero. canAttack needs reload, range and an
 * available target. UpdateTargets picks the nearest matching enemy or falls back to the opposing
 * main tower. Update polls three power-up states each frame and repaints the outline and sprite
 * alpha only when they change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class Destroyable : Unit {
	[Header("_______{Destroyable_Class}_________________________", order = 0)]
	[Header("_[Main] {Destroyable_Class}", order = 1)]
	public GameObject               headGO;
	//_________________slider__________________
	[Header("_[Slider] {Destroyable_Class}")]
	public Slider                   slider;
	public Image                    sliderFill;
	public Image                    sliderLevel;
	public Text                     sliderLevelText;
	public Image                    imageLevel;
	public Text                     levelText;
	[Header("_[Outline] {Destroyable_Class}")]
	public SpriteColorFX.SpriteColorOutline unitOutline;
	[Header("_[Animations] {Destroyable_Class}")]
	public ParticleSystem selfExplode;
	/// <summary>
	/// Subclasses fill this in their Start before calling the base Start, and their KillUnit plays
	/// index 0.
	/// </summary>
	protected List<NTSound> deathSound = new List<NTSound>();
	/// <summary>
	/// Reload progress, compared in gunIsReloaded with hit_speed scaled by the country factor.
	/// </summary>
	protected float reloadWeapon;
	protected bool  isTargetChanged;
	protected Vector2 targetPosition;
	protected UnitInfo nearestTarget;
	protected LTDescr lastTween; 
	private int _hp;
	private int _maxHp;
	/// <summary>
	/// currentPUColor takes the polled state each frame, oldPUColor the state last applied, and
	/// zeroPUColor keeps its defaults to detect that no power-up is active.
	/// </summary>
	private PowerUpColor currentPUColor = new PowerUpColor ();
	private PowerUpColor oldPUColor     = new PowerUpColor ();
	private PowerUpColor zeroPUColor    = new PowerUpColor ();

	public Destroyable () {}
	public int hp {
		get {
			return _hp;
		}
		set {
			_hp = value;
		}
	}
	public int maxHp {
		get {
			return _maxHp;
		}
		set {
			_maxHp = value;
		}
	}
	public virtual void MakeDamage(int damage, int crown_damage){
		if (isAvailable){
			// Damage is multiplied by the defender's country defense factor and rounded. For
			// example, 100 damage with factor 0.8 removes 80 hp.
			int d = Mathf.RoundToInt(damage * BattleManager.instance.DefenseFactor(unitInfo.playerIndex, unitInfo.cardInfo.country));
			hp -= d;
			// Clamped so hp never goes negative, which lets the later hp == 0 check catch every
			// killing hit.
			if (hp < 0) {
				hp = 0;
			}
			UpdateSlider();
			if (unitInfo != null){
				unitInfo.hp = hp;
				if (hp == 0){
					KillUnit();
				}
			}
		}
	}
	/// <summary>
	/// Updates the slider.
	/// </summary>
	void UpdateSlider(){
		float healthVal = hp;   // текущее здоровье
		float healthBar = maxHp;// полное здоровье
		// The first update shows the bar and hides the level image in its place.
		if (slider.gameObject.activeSelf == false) {
			slider.gameObject.SetActive (true);
			imageLevel.gameObject.SetActive(false);
		}
		slider.value = healthVal / healthBar;
	}
	protected virtual bool canAttack() {
		return gunIsReloaded() && targetInRangeArea(unitInfo.position, targetPosition) && targetIsAvailable;
	}
	protected virtual bool targetInRangeArea(Vector2 pos, Vector2 targetPos){
		// The target is in range when the corrected distance is at most (range plus centre bonus)
		// times the country range factor, plus 0.5. For example, range 3, bonus 0 and factor 1
		// allow 3.5.
		return getDistance(pos, targetPos) <= (range + BattleManager.instance.CenterExtraRange(unitInfo.position)) * BattleManager.instance.RangeFactor(unitInfo.playerIndex, unitInfo.cardInfo.country) + 0.5f ;
	}
	protected virtual float getDistance(Vector2 pos, Vector2 targetPos){
		return Vector2.Distance(BattleManager.instance.CenterPosCorrection(pos), BattleManager.instance.CenterPosCorrection(targetPos));
	}
	protected bool gunIsReloaded(){
		return reloadWeapon >= hit_speed * BattleManager.instance.HitSpeedFactor(unitInfo.playerIndex, unitInfo.cardInfo.country);
	}
	protected virtual void UpdateTargets(){
		// Starting value larger than board distances, so any qualifying unit replaces it.
		float nearestDistance = 20000;
		UnitInfo nearest = null;

		foreach (UnitInfo oneMan in _units){
			float d = getDistance(unitInfo.position, oneMan.position);
			Destroyable unit = oneMan.unit as Destroyable;
			// A candidate must be closer than the best so far, match this unit's target type and
			// be an available Destroyable. On a tie the first one found is kept.
			if (d < nearestDistance && (BattleManager.instance.MatchTargetAndType(unitInfo.cardInfo.target, oneMan.cardInfo.type)) && unit != null && unit.isAvailable){
				nearestDistance = d;
				nearest = oneMan;
			}
		}
		nearestTarget = nearest;
		isTargetChanged = false;
		// A null activeTarget always counts as changed, so isTargetChanged stays true on every
		// call while no target exists.
		if (activeTarget != nearestTarget || activeTarget == null){
			activeTarget = nearestTarget;
			isTargetChanged = true;
		}
		if (activeTarget != null){
			targetPosition = activeTarget.position;
		}else{
			// With no target, player 0 aims at PLAYER2_MAIN_TOWER and player 1 at
			// PLAYER1_MAIN_TOWER.
			targetPosition = unitInfo.playerIndex == 0 ? BattleManager.PLAYER2_MAIN_TOWER : BattleManager.PLAYER1_MAIN_TOWER;
		}
	}
	public override void init(){
		base.init();
		hp = _unitInfo.cardInfo.hp;
		// maxHp records the starting hp, so the bar reads full until the first hit.
		maxHp = hp;
		SetSliders();
	}
	public virtual void SetSliders() {
		float sc = MyGame.instance.ValueSlider(hp);
		// The level badge scale is corrected by the old over the new slider scale, so its visible
		// size is kept.
		sliderLevel.transform.localScale = new Vector2(sliderLevel.transform.localScale.x * slider.transform.localScale.x / sc, 1);
		slider.transform.localScale = new Vector2(sc, 0.2f);
		// Sprites are chosen by player number 1 or 2 in the Resources path.
		sliderFill.sprite = Resources.Load<Sprite> ("game/health/slider_fill_" + (unitInfo.playerIndex + 1).ToString () + "New");
		sliderLevel.sprite = Resources.Load<Sprite> ("game/health/slider_lvl_" + (unitInfo.playerIndex + 1).ToString ());
		imageLevel.sprite = Resources.Load<Sprite> ("game/health/slider_lvl_" + (unitInfo.playerIndex + 1).ToString ());
		sliderLevelText.text = level.ToString();
		levelText.text = level.ToString();
	}
	public override void Start () {
		base.Start();
	}
	public override void Update () {
		base.Update();
		if (isAvailable && unitOutline != null) {
			// The three country power-up states become the outline's red, green and blue channels.
			SetPowerUp (BattleManager.instance.GetPowerUpState(_unitInfo, "ussr"), BattleManager.instance.GetPowerUpState(_unitInfo, "usa"), BattleManager.instance.GetPowerUpState(_unitInfo, "germany"));
			if (currentPUColor != oldPUColor) {
				oldPUColor = currentPUColor.Clone ();
				
				// used for pawer up effect
				if (currentPUColor == zeroPUColor) {
					// No power-up: the outline is fully transparent and the sprite fully opaque.
					unitOutline.outlineColor = new Color (1, 1, 1, 0);
					selfSprite.color = new Color (1, 1, 1, 1);
					if (headGO != null) {
						SpriteRenderer childSprite = headGO.GetComponent<SpriteRenderer>();
						Color c = new Color (1, 1, 1, 1);
						selfSprite.color = c;
						childSprite.color = c;
					}
				} else {
					// With a power-up active, the outline takes the state colours and the body and
					// head are dimmed to 0.65 alpha.
					unitOutline.outlineColor = new Color (currentPUColor.pwrUp_1, currentPUColor.pwrUp_2, currentPUColor.pwrUp_3, 1);
					selfSprite.color = new Color (1, 1, 1, 0.65f);
					if (headGO != null) {
						SpriteRenderer childSprite = headGO.GetComponent<SpriteRenderer>();
						Color c = new Color (1, 1, 1, 0.65f);
						selfSprite.color = c;
						childSprite.color = c;
					}
				}

			}
		}
	}
	protected virtual void rotateToDirection(float angle = 0f, bool IsTarget = false, float delay = 0.1f) {}
	protected virtual void setDirection() {
		// Player 1 units are turned 180 degrees to face the other way.
		if (unitInfo.playerIndex == 1 && selfSprite != null) {
			selfSprite.transform.rotation = Quaternion.Euler (0, 0, 180);
		}
	}
	public virtual void SetPowerUp(int up1, int up2, int up3) {
		currentPUColor.pwrUp_1 = up1;
		currentPUColor.pwrUp_2 = up2;
		currentPUColor.pwrUp_3 = up3;
	}
	public int[] GetPowerUp() {
		// Returns a new array in the same order SetPowerUp received the values.
		int[] updatePwr = new int[3];
		updatePwr [0] = currentPUColor.pwrUp_1;
		updatePwr [1] = currentPUColor.pwrUp_2;
		updatePwr [2] = currentPUColor.pwrUp_3;
		return updatePwr;
	}
}
