/*
 * A single-level missile launcher that fires one missile per shot, given a target found by tag
 * within searchRadius, then recharges.
 */
using UnityEngine;

public class MissileLauncher : Weapon {
	
	public string targetTag;
	public float  searchRadius = 100f;
	
	protected Transform cachedTransform;
	
	protected override void Awake(){
		base.Awake();
		maxUpgradeLevel = 1;
	}

	// Use this for initialization
	void Start () {
		cachedTransform = transform;
	}
	
	public override void Fire(){
		if(currentUpgradeLevel > 0 && !recharging){
			GameObject ammoObj = GetAmmo(cachedTransform.position, cachedTransform.rotation);
			Missile missileScript = ammoObj.GetComponent<Missile>();
			// A target is looked up again for every shot, so each missile gets whatever is found
			// at that moment.
			missileScript.Fly( currentAmmoMovementSpeed , WeaponUtil.AquireTarget(cachedTransform.position, searchRadius, targetTag, true) );
			StartCoroutine( Recharge() );
		}
	}
}
