/*
 * A Gatling turret that fires bursts as its normal attack, plus a special that fires a timed
 * series of seeking beams. The special collects tagged targets within searchRadius and filters
 * them by height. It spawns beams parented to the barrel, cycling through the targets round robin,
 * while its recharge runs alongside. ApplyUpgrade picks the beam prefab and shot count for levels
 * 1 and 2 from inspector fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GatlingLaserTurret : Cannon, SpecialWeapon {
	
	public List<GameObject> barrels = new List<GameObject>();
	public string 	targetTag;
	public float    searchRadius = 100f;
	public int 		specialShotsNumberLvl1;
	public int 		specialShotsNumberLvl2;
	public GameObject specialAmmoPrefabLvl1;
	public GameObject specialAmmoPrefabLvl2;
	protected GameObject specialAmmoPrefab;
	protected int   	  specialShotsNumber;
	protected float 	  specialTimeBetweenShots = 0.2f;
	public  float		  specialRechargingTime;
	protected bool 		  specialRecharging;
	protected bool 		  specialFiring;
	public  int		      buttonPosition;
	
	private string fireBroadcastCode;
	private string upgradeBroadcastCode;
	private WaitForSeconds waitTimeBetweenShots;
	private WaitForSeconds waitTimeSpecialRecharge;
	
	protected override void Awake() {
		base.Awake();
		maxUpgradeLevel = 2;
		
		fireBroadcastCode = weaponCode + "Special Weapon Fired";
		upgradeBroadcastCode = weaponCode + "Special Weapon Upgraded";
		
		// This call does not check HUDController.Instance, so the HUD must already exist when
		// Awake runs.
		HUDController.Instance.AddSpecialButton ( this, weaponCode, buttonPosition );
	}
	
	protected override void Start () {
		base.Start();
		waitTimeBetweenShots = new WaitForSeconds(specialTimeBetweenShots);
		waitTimeSpecialRecharge = new WaitForSeconds(specialRechargingTime);
	}
	
	//Search a target and fire the laser burst
	public override void Fire() {
		if(!recharging && currentUpgradeLevel > 0){
			for(int i = 0 ; i < barrels.Count ; i++){
				FireBurst(WeaponUtil.AquireTarget(cachedTransform.position, searchRadius, targetTag, true), true);
			}
		}
	}
	
	public void FireSpecial(){
		if(IsSpecialReady()){
			StartCoroutine( FireTimed() );
		}
	}
	
	protected IEnumerator FireTimed(){
		List<Transform> targetCandidates = WeaponUtil.AquireTargets(cachedTransform.position, searchRadius, targetTag, true);
		// The list is passed through FilterTargetsByHight with the turret and bounds -10 and 10.
		// If it comes back empty, nothing fires and the special stays ready.
		targetCandidates	  = WeaponUtil.FilterTargetsByHight( cachedTransform, targetCandidates, -10.0F, 10.0F);
		int targetIndex		  = 0;
		
		if(targetCandidates.Count > 0) {
			
			specialFiring = true;
			Messenger<float>.Broadcast( fireBroadcastCode , specialRechargingTime);
			
			StartCoroutine( RechargeSpecial() );
			
			for(int j = 0; j < specialShotsNumber ; j++){
				
				Transform target = targetCandidates[targetIndex];
				// The beam is spawned whether or not Aim succeeds; Aim only turns the barrel when
				// the target lies within the default angle limit.
				Aim( target );
				
				GameObject newLaserBeam = Instantiate(specialAmmoPrefab, 
				                                      barrel.transform.position,
				                                      barrel.transform.rotation) as GameObject;
				
				
				// Parenting keeps the beam attached to the barrel as the barrel turns toward later
				// targets.
				newLaserBeam.transform.parent = barrel.transform;
				
				Beam lbScript = newLaserBeam.GetComponent<Beam>() as Beam;
				lbScript.Seek( target );
				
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
	
	public bool IsSpecialReady(){
		if( currentUpgradeLevel > 0 && !specialFiring && !specialRecharging){
			return true;
		} else {
			return false;
		}
	}
	
	public IEnumerator RechargeSpecial(){
		specialRecharging = true;
		yield return waitTimeSpecialRecharge;
		specialRecharging = false;
	}
	
	public override void ApplyUpgrade(){
		currentUpgradeLevel++;
		
		switch(currentUpgradeLevel){
		case 1:
			// Until the first upgrade, specialShotsNumber stays 0 and specialAmmoPrefab stays
			// null.
			specialShotsNumber = specialShotsNumberLvl1;
			specialAmmoPrefab = specialAmmoPrefabLvl1;
			break;
		case 2:
			specialAmmoPrefab = specialAmmoPrefabLvl2;
			specialShotsNumber = specialShotsNumberLvl2;
			break;
		}

		Messenger<int>.Broadcast( upgradeBroadcastCode , currentUpgradeLevel );
	}
	
	public int GetChargesLeft(){
		return -1;
	}
}
