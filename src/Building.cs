/*
 * Gives buildings a limited lifetime from their card data. Update kills the building once its age
 * in global time exceeds lifeTime. Otherwise it shows the remaining share on the optional
 * LifeTimer image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Experimental.Director;

public class Building : Destroyable {
	[Header("_[LifeTimer] {Building_Class}", order = 1)]
	[Header("_______{Building_Class}______________", order = 0)]
	public Image LifeTimer;
	private float _lifeTime;

	public Building () {

	}
	public float lifeTime {
		get {
			return _lifeTime;
		}
		set {
			_lifeTime = value;
		}
	}
	public override void init(){
		base.init();
		lifeTime = _unitInfo.cardInfo.lifetime;
	}
	public override void Update () {
		base.Update();
		if (isAvailable){
			float age = (float)(GameTimer.instance.GetGlobalTimeMs() - unitInfo.bornGlobalTimeMs);
			if (isAlive && age > lifeTime){
				KillUnit();
			}else
			if (LifeTimer != null) {
				if (!LifeTimer.gameObject.activeSelf){
					LifeTimer.gameObject.SetActive(true);
				}
				// The fill runs from 1 at birth to 0 at expiry. For example, lifetime 20000 and
				// age 5000 give 0.75.
				LifeTimer.fillAmount = (lifeTime - age) / lifeTime;
			}
		}
	}
}
