/*
 * A Gatling laser that fires one aimed burst at a target found by tag within searchRadius. It
 * limits barrel rotation to maxRotationAngle, where 180 allows 90 degrees each side.
 */
using UnityEngine;

public class GatlingLaserCannon : Cannon {
	
	public string 	targetTag;
	public float    searchRadius = 100f;
	public float 	maxRotationAngle = 180f;
	
	
	protected override void Awake() {
		base.Awake();
		maxUpgradeLevel = 1;
	}
	
	//Search a target and fire the laser burst
	public override void Fire() {
		if(!recharging && currentUpgradeLevel > 0){
			FireBurst( WeaponUtil.AquireTarget(cachedTransform.position, searchRadius, targetTag, true), true, maxRotationAngle);
		}

	}

}
