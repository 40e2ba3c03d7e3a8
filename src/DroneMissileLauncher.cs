/*
 * A missile launcher whose special fires a timed volley of missiles offset along world X and
 * shared among tagged targets within searchRadius. FireSpecial starts FireTimed only when the
 * level is above 0 and no volley or special recharge is running. The recharge starts as the volley
 * begins and runs alongside it. ApplyUpgrade raises the volley from 2 to 4 shots, and at level 2
 * also shortens the normal fire rate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DroneMissileLauncher : MissileLauncher, SpecialWeapon {
	
	protected float 	  specialTimeBetweenShots = 0.1f;
	public  float		  specialRechargingTime;
	protected bool 		  specialRecharging;
	protected bool 		  specialFiring;
	protected int   	  specialShotsNumber;
	public  int		      buttonPosition;
	
	private string fireBroadcastCode;
	private string upgradeBroadcastCode;
	private WaitForSeconds waitTimeBetweenShots;
	private WaitForSeconds waitTimeSpecialRecharge;
	
	protected override void Awake(){
		base.Awake();
		maxUpgradeLevel = 3;
		
		fireBroadcastCode = weaponCode + "Special Weapon Fired";
		upgradeBroadcastCode = weaponCode + "Special Weapon Upgraded";
		
		if(HUDController.Instance){
			HUDController.Instance.AddSpecialButton ( this, weaponCode, buttonPosition );
		}
	}
	
	protected virtual void Start () {
		cachedTransform = transform;
		waitTimeBetweenShots = new WaitForSeconds(specialTimeBetweenShots);
		waitTimeSpecialRecharge = new WaitForSeconds(specialRechargingTime);
	}
	
	public void FireSpecial(){
		if(IsSpecialReady()){
			StartCoroutine( FireTimed() );
		}
	}
	
	protected IEnumerator FireTimed(){
		List<Transform> targetCandidates = WeaponUtil.AquireTargets(cachedTransform.position, searchRadius, targetTag, true);

		int spreadStep = 3;
		// Centres the volley on the launcher: 4 shots with step 3 start at -6 and get offsets -6,
		// -3, 0 and 3.
		float spreadStartOffsetDistance = -((float)specialShotsNumber*0.5f)*spreadStep;
		int   targetIndex				= 0;
		
		// With no targets nothing is broadcast and no recharge starts, so the special stays ready.
		if(targetCandidates.Count > 0) {
			
			specialFiring = true;
			Messenger<float>.Broadcast(fireBroadcastCode , specialRechargingTime);
			StartCoroutine( RechargeSpecial() );
			
			for(int j = 0; j < specialShotsNumber ; j++){
				
				Transform target = targetCandidates[targetIndex];
				
				GameObject ammoObj = GetAmmo(cachedTransform.position, cachedTransform.rotation);
				Missile missile = ammoObj.GetComponent<Missile>();
				Transform missileTransform = missile.transform;
				
				missileTransform.position = new Vector3( missileTransform.position.x + spreadStartOffsetDistance, 
				                                         missileTransform.position.y, 
				                                         missileTransform.position.z );
				
				spreadStartOffsetDistance += spreadStep;
				
				missile.Fly(currentAmmoMovementSpeed , target);
				
				// Targets are used round robin; for example, 2 targets and 4 shots go to indices
				// 0, 1, 0, 1.
				if(targetIndex >= (targetCandidates.Count - 1)){
					targetIndex = 0;
				} else {
					targetIndex++;
				}
				
				yield return waitTimeBetweenShots;
			}

			specialFiring = false;
		}
	}
	
	public IEnumerator RechargeSpecial(){
		specialRecharging = true;
		yield return waitTimeSpecialRecharge;
		specialRecharging = false;
	}
	
	public bool IsSpecialReady(){
		if( currentUpgradeLevel > 0 && !specialFiring && !specialRecharging){
			return true;
		} else {
			return false;
		}
	}
	
	public override void ApplyUpgrade(){
		currentUpgradeLevel++;
		
		switch(currentUpgradeLevel){
		case 1:
			specialShotsNumber = 2;
			break;
		case 2:
			fireRate *= 0.75f;
			// WaitForSeconds keeps its duration, so the recharge wait is rebuilt for the new
			// fireRate; for example, 1.0 becomes 0.75.
			rechargeTime = new WaitForSeconds(fireRate);
			specialShotsNumber = 3;
			break;
		case 3:
			specialShotsNumber = 4;
			break;
		}

		Messenger<int>.Broadcast( upgradeBroadcastCode , currentUpgradeLevel );
	}

	public int GetChargesLeft(){
		return -1;
	}

}
