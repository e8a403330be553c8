/*
 * Handles a base tower. A positive crown damage replaces normal damage, and the tower targets the
 * opposing player's units. KillUnit schedules starPath 0.9 seconds later and runs the base kill.
 * For a tower whose owner is not player 0 and whose card is not "main", it then calls Anim, which
 * marks more clickCards cells according to player 0's score. The health bar is sized like the base
 * version but keeps its sprites.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class BaseTower : Tower {
	[Header("_______{BaseTower_Class}______________", order = 0)]
	[HeaderAttribute("_[Sounds] {BaseTower_Class}", order = 1)]
	public  NTSound starSound;
	public NTSound[] specSounds;

	public BaseTower () {
	}
	public override void Start () {
		attackSound.Clear();
		deathSound.Clear();
		attackSound.Add(NTSound.GetSound("TowerAttack"));
		attackSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("TowerKill1"));
		deathSound[0].audioSource.loop = false;
		deathSound.Add(NTSound.GetSound("TowerKill2"));
		deathSound[1].audioSource.loop = false;
		base.Start();
	}
	public override void MakeDamage(int damage, int crown_damage){
			// A positive crown_damage is applied on its own and damage is ignored. Either way the
			// base receives 0 as crown damage.
			if(crown_damage>0)
				base.MakeDamage(crown_damage, 0);
			else
				base.MakeDamage(damage, 0);
	}
	protected override void GetUnits(){
		// 1 - playerIndex picks the opponent: 0 becomes 1 and 1 becomes 0.
		_units = BattleManager.instance.GetPlayerUnits(1 - unitInfo.playerIndex);
	}
	protected override void KillUnit(float delay = 1f){
		// Invoke looks the method up by name, so renaming starPath stops the delayed call without
		// a compile error.
		Invoke("starPath",0.9f);
		base.KillUnit(delay);
		if(unitInfo.playerIndex == 0 || unitInfo.cardInfo.name == "main"){
			return;
		}
		Anim();
	}
	protected void starPath(){
		// Integer Random.Range excludes its upper bound, so c is 0 or 1. Player 1 towers shift it
		// to 2 or 3 to pick the other pair of specSounds.
		int c = UnityEngine.Random.Range(0,2);
		if(unitInfo.playerIndex == 1){
			c = c+2;
			if(unitInfo.cardInfo.name == "left"){
				if(BaseProfile.instance.tutorial) MyGame.instance.kol[2].SetActive(false);
				specSoundPlay(c);
				starSoundPlay();
				// StarPath slots 3 and 4 belong to player 1's left and right towers, and slots 0
				// and 1 to player 0's.
				MyGame.instance.StarPath[3].SetActive(true);
			}
			else if(unitInfo.cardInfo.name == "right"){
				if(BaseProfile.instance.tutorial) MyGame.instance.kol[1].SetActive(false);
				specSoundPlay(c);
				starSoundPlay();
				MyGame.instance.StarPath[4].SetActive(true);
			}
		}
		else if(unitInfo.playerIndex == 0){
			if(unitInfo.cardInfo.name == "left"){
				specSoundPlay(c);
				starSoundPlay();
				MyGame.instance.StarPath[0].SetActive(true);
			}
			else if(unitInfo.cardInfo.name == "right"){
				specSoundPlay(c);
				starSoundPlay();
				MyGame.instance.StarPath[1].SetActive(true);
			}
		}
	}
	private void Anim(){
		// With score 1, the left tower marks clickCards[9..12, 3..10] with 3 and the right tower
		// marks [9..12, 10..16]. With score 2, the whole [9..12, 3..16] block is marked. Any other
		// score changes nothing.
		if(BattleManager.instance.GetPlayerScore(0) == 1){
			if(unitInfo.cardInfo.name == "left"){
				MyGame.instance.cManager.arenaHighlights[0].sprite = MyGame.instance.polya[1];
				for (int i=9; i<13; i++){
					for(int j=3; j<11; j++){
						MyGame.instance.clickCards[i, j] = 3;
					}
				}
			}
			else if(unitInfo.cardInfo.name == "right"){
				MyGame.instance.cManager.arenaHighlights[0].sprite = MyGame.instance.polya[2];
				for (int i=9; i<13; i++){
					for(int j=10; j<17; j++){
						MyGame.instance.clickCards[i, j] = 3;
					}
				}
			}
		}
		else if(BattleManager.instance.GetPlayerScore(0) == 2){
			MyGame.instance.cManager.arenaHighlights[0].sprite = MyGame.instance.polya[3];
			for (int i=9; i<13; i++){
				for(int j=3; j<17; j++){
					MyGame.instance.clickCards[i, j] = 3;
				}
			}
		}
	}
	private void starSoundPlay(){
		if(starSound != null) {
			starSound.Play();
		}
	}
	private void specSoundPlay(int idx = 0){
		// Only the array is checked for null, so idx must be less than its length.
		if(specSounds != null) {
			specSounds[idx].Play();
		}
	}
	public override void Update () {
		base.Update();
	}
	public override void init(){
		base.init();
	}
	protected override void ClearCells(){
		// Zeroes the 3 by 3 block of cells centred on the tower. battlefield is indexed by y
		// first, then x.
		for (int i = (int)unitInfo.position.x - 1; i <= (int)unitInfo.position.x + 1; i++){
			for (int j = (int)unitInfo.position.y - 1; j <= (int)unitInfo.position.y + 1; j++){
				MyGame.instance.battlefield[j,i] = 0;
			}
		}
	}
	public override void animFireStop(){
		for(int i = 0; i < fireAnimation.Length; i++){
			fireAnimation[i].Stop(true);
		}

		headAnimation.speed = 0f;
		headAnimation.SetTime(0f);
	}
	public override void animFirePlay(){
		for(int i = 0; i < fireAnimation.Length; i++){
			fireAnimation[i].Play(true);
		}
		headAnimation.speed = 1f;
		attackSound[0].Play();
	}
	/// <summary>
	/// Left empty so the tower is not rotated 180 degrees for player 1 as the base setDirection
	/// would do.
	/// </summary>
	protected override void setDirection(){}
	public override void SetSliders() {
		float sc = MyGame.instance.ValueSlider(hp);
		// The level badge scale is multiplied by the old slider scale over the new one, so its
		// visible size stays the same after the slider is resized to sc.
		sliderLevel.transform.localScale = new Vector2(sliderLevel.transform.localScale.x * slider.transform.localScale.x / sc, 1);
		slider.transform.localScale = new Vector2(sc, 0.2f);
		sliderLevelText.text = level.ToString();
		levelText.text = level.ToString();
	}
}
