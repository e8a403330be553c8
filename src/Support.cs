/*
 * Base for area-effect support units. init copies the area radius, crown damage and damage from
 * the card. Subclasses fill enemies and act through the empty doEffect hook.
 */
using UnityEngine;
using System.Collections.Generic;

public class Support : Unit {
	protected List<UnitInfo> enemies;

	private int _crownDamage;
	private float _areaRadius;
	
	public Support () { }
   
	public int crownDamage { get{ return  _crownDamage;} set{ _crownDamage = value;}}
	
	public float areaRadius { get{ return  _areaRadius;} set{ _areaRadius = value;}}
	
	public override void init () {
		base.init();
		areaRadius = _unitInfo.cardInfo.area_radius;
		crownDamage = _unitInfo.cardInfo.crown_damage;
		damage = _unitInfo.cardInfo.damage;
	}
    public override void Update () {
    	base.Update();
	}
	
	protected virtual void	doEffect () { }
}
