/*
 * Each frame while available, the unit looks for enemy units inside a scaled radius. On finding
 * any, it damages each one once and then kills itself after a delay. Radius and damage are both
 * scaled by BattleManager factors for the owner's player and country. The exit timer only resumes
 * the animation, and init shows a per-player level badge.
 */
using UnityEngine;

public class Miner : Support {
	[Header("_______{Miner_Class}_______", order=0)]
	[Header("_[Level] {Miner_Class}", order=1)]
	public UnityEngine.UI.Image imageLevel;
	public UnityEngine.UI.Text levelText;
	
	public Miner() { }

	public override void Start() {
		selfAnimation.speed = 0;

		attackSound.Clear();
		attackSound.Add(NTSound.GetSound("minerAttack"));
		attackSound[0].audioSource.loop = false;

		base.Start();
	}
	public override void Update() {
		base.Update();
		if( isAvailable ){
			// The opponent index is 1 minus playerIndex, so players are 0 and 1; the radius is
			// areaRadius times the area factor plus 0.5, e.g. 2 × 1.5 + 0.5 = 3.5.
			enemies = BattleManager.instance.GetPlayerUnitsInArea(1 - unitInfo.playerIndex, unitInfo.position, areaRadius * BattleManager.instance.AreaFactor(unitInfo.playerIndex, unitInfo.cardInfo.country) + 0.5f);
			if(enemies.Count > 0){
       			doEffect();
			}
		}
	}
	protected override void doEffect () {
		base.doEffect();
		Destroyable enemy;
		for(int i = 0; i < enemies.Count; i++){
			enemy = enemies[i].unit as Destroyable;
			if (enemy != null) {
				if(enemy.isAvailable){
					// Scaled values are cast to int, which drops fractions: damage 10 at factor
					// 1.25 gives 12.
					enemy.MakeDamage((int)(unitInfo.cardInfo.damage*BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country)),(int)(unitInfo.cardInfo.crown_damage*BattleManager.instance.DamageFactor(unitInfo.playerIndex, unitInfo.cardInfo.country)));
				}
			}
		}
		// The unit removes itself with a 2 second delay right after its single round of damage.
		KillUnit (2.0f);
	}
	protected override void KillUnit(float delay=1f) {
		animFirePlay();
		selfSprite.enabled = false;
		imageLevel.gameObject.SetActive(false);
		
		base.KillUnit(delay);
	}
	public override void init() {
		base.init();
		// The suffix is playerIndex + 1, so player 0 loads slider_lvl_1.
		imageLevel.sprite = Resources.Load<Sprite>("game/health/slider_lvl_" + (unitInfo.playerIndex + 1));
		levelText.text = level.ToString();
	}
	protected override void updateExitTimer(float val) {
		if(selfAnimation.GetBool("IsExit")){
			selfAnimation.speed = 1;
		}
	}
	/// <summary>
	/// base.endExitTimer is not called; this override only clears IsExit and resumes the animation.
	/// </summary>
	protected override void endExitTimer () {

		selfAnimation.SetBool("IsExit", false);
		selfAnimation.speed = 1;
	}
	public override void animFireStop() {
		base.animFireStop();
	}
	public override void animFirePlay() {
		base.animFirePlay();
		selfAnimation.SetBool("IsMoving", false);
		attackSound[0].Play();
		for(int i = 0; i < fireAnimation.Length; i++ ){
			fireAnimation[i].Play(true);
		}
	}
	public override void animSelfStop() {
		base.animSelfStop();
	}
	public override void animSelfPlay() {
		base.animSelfPlay();
	}
}
