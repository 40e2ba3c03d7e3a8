/*
 * Aims a bomb special weapon at the ground point under its reticle and fires one bomb per charge.
 * While the special is ready, FixedUpdate calls AdjustAim. AdjustAim points the barrel at the
 * reticle's ground hit and sets target only when the reticle's ray and the barrel's ray hit the
 * same layer-13 object. FireSpecial broadcasts the recharge time and calls FireAmmo. FireAmmo
 * makes the bomb fly when locked, lets it drop otherwise, and starts RechargeSpecial. The special
 * works only once ApplyUpgrade has raised the level to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BombLauncher : Weapon, SpecialWeapon {
	
	public Transform barrel;
	public float bombMovementForce;
	public float specialRechargingTime;
	public int buttonPosition;
	public BombLauncherReticle reticle;

	protected Transform target;
	protected bool specialRecharging;
	private Transform cachedTransform;
	
	private string broadcastCode;
	private string upgradeBroadcastCode;
	/// <summary>
	/// Built once in Start from specialRechargingTime, so later changes to that field do not alter
	/// the recharge wait.
	/// </summary>
	private WaitForSeconds waitTimeSpecialRecharge;
	
	protected override void Awake(){
		base.Awake();
		maxUpgradeLevel = 1;
		
		broadcastCode = weaponCode + "Special Weapon Fired";
		upgradeBroadcastCode = weaponCode + "Special Weapon Upgraded";
		
		if(HUDController.Instance){
			HUDController.Instance.AddSpecialButton ( this, weaponCode, buttonPosition );
		}
	}

	void Start () {
		cachedTransform = transform;
		waitTimeSpecialRecharge = new WaitForSeconds(specialRechargingTime);
	}
	
	protected void FixedUpdate(){
		if(IsSpecialReady()){
			AdjustAim();
		}
	}

	protected void AdjustAim(){
		Vector3 groundHit = reticle.GetGroundHit ();

		// If the reticle's ground ray misses, GetGroundHit returns Vector3.zero and the barrel
		// turns toward the world origin.
		Vector3 lookVector = groundHit - cachedTransform.position;
        barrel.forward	   = lookVector;
		
		
		Transform hitTarget    = reticle.CheckLOS();
		Transform hitObstacle = null;
		
		if(hitTarget){
			hitObstacle = CheckLOS();
		}
		
		// When both rays hit different objects, the barrel is blocked and there is no lock either.
		if(!hitObstacle || !hitTarget || hitObstacle != hitTarget){
			reticle.ShowLockOffTarget();
			target = null;
		} else if(hitObstacle == hitTarget){
			reticle.ShowLockOnTarget();
			target = hitObstacle;
		}
	}
	
	public override void Fire(){
		Debug.LogError("This Weapon don't have a commmon Fire() mode.");
	}
	
	public void FireSpecial(){
		if(IsSpecialReady()){
			Messenger<float>.Broadcast(broadcastCode , specialRechargingTime);
			FireAmmo();
		}
	}

	protected virtual void FireAmmo(){
		GameObject ammoObj = Instantiate( ammoPrefab, cachedTransform.position , cachedTransform.rotation ) as GameObject;
		ammoObj.transform.forward = barrel.forward;
		
		Bomb bombScript = ammoObj.GetComponent<Bomb>();
		
		if(target){
			// A locked bomb is made kinematic without gravity, so physics forces do not act on it.
			ammoObj.rigidbody.useGravity = false;
			ammoObj.rigidbody.isKinematic = true;
			bombScript.Fly( currentAmmoMovementSpeed );
		} else {
			bombScript.Drop( bombMovementForce );
		}
		
		StartCoroutine(RechargeSpecial());
	}

	public IEnumerator RechargeSpecial(){
		specialRecharging = true;
		// AdjustAim stops running while recharging, so the lock indicator is reset here instead of
		// lingering.
		reticle.ShowLockOffTarget();
		yield return waitTimeSpecialRecharge;
		specialRecharging = false;
	}
	
	public bool IsSpecialReady(){
		if( currentUpgradeLevel > 0 && !specialRecharging ){
			return true;
		} else {
			return false;
		}
	}

	public override void ApplyUpgrade(){
		// Only the step from 0 to 1 changes the level; the broadcast still goes out on every call.
		if (currentUpgradeLevel == 0){
			currentUpgradeLevel++;
		}

		Messenger<int>.Broadcast( upgradeBroadcastCode , currentUpgradeLevel );
	}

	
	public int GetChargesLeft(){
		return -1;
	}

	public Transform CheckLOS(){
		int layer = 1 << 13;
		
		RaycastHit targetHit;
		Ray ray = new Ray( barrel.position, barrel.TransformDirection(Vector3.forward) );
		
		if(Physics.Raycast ( ray, out targetHit, 300.0F, layer ) ){
			return targetHit.transform;
		}
		
		return null;
	}
}
