/*
 * A special weapon that launches two mini drones toward the left and right pods, with the upgrade
 * level doubling as the stored charge count. ApplyUpgrade adds a level and a charge. FireSpecial
 * deploys the drones, starts the special recharge and consumes one of each, so one use at level 1
 * leaves the special unavailable until the next upgrade. miniDronesActive counts the drones out,
 * is lowered through InformMiniDroneDestroyed, and blocks Upgrade while above 0.
 */
using UnityEngine;
using System.Collections;

public class MiniDroneLauncher : Weapon, SpecialWeapon {
	
	public GameObject miniDronePrefab;
	public Transform podLeft;
	public Transform podRight;
	public int miniDronesActive;
	public AudioClip specialFireSound;
	public float specialRechargingTime;
	public int buttonPosition;
	
	protected bool specialRecharging;

	private string fireBroadcastCode;
	private string upgradeBroadcastCode;
	private string chargesBroadcastCode;
	private WaitForSeconds waitTimeSpecialRecharge;
	private int _charges = 0;
	
	/// <summary>
	/// Every assignment broadcasts the charges code, so listeners see each change.
	/// </summary>
	protected int Charges {
		get { return _charges; }
		set { 
			_charges = value; 
			Messenger.Broadcast(chargesBroadcastCode);
		}
	}
	
	protected override void Awake(){
		base.Awake();
		maxUpgradeLevel = 1;
		
		fireBroadcastCode 	= weaponCode + "Special Weapon Fired";
		upgradeBroadcastCode = weaponCode + "Special Weapon Upgraded";
		chargesBroadcastCode = weaponCode + "Charges Updated";
		
		if(HUDController.Instance){
			HUDController.Instance.AddSpecialButton ( this, weaponCode, buttonPosition );
		}
	}

	void Start () {
		waitTimeSpecialRecharge = new WaitForSeconds(specialRechargingTime);
	}

	public override void Fire(){
		Debug.LogError("This Weapon don't have a commmon Fire() mode.");
	}
	
	public void FireSpecial(){
		if(IsSpecialReady()){
			Messenger<float>.Broadcast(fireBroadcastCode , specialRechargingTime);
			Messenger.Broadcast("Used Mini Drones");

			DeployMiniDrones();
			ConsumeCharge();
		}
	}

	protected void DeployMiniDrones(){
		Transform launcherTransform = transform;
		SoundManager.PlaySFX(specialFireSound);

		GameObject miniDroneLeftObj = Instantiate( miniDronePrefab, launcherTransform.position , launcherTransform.rotation ) as GameObject;
		MiniDrone miniDroneLeftScript = miniDroneLeftObj.GetComponent<MiniDrone>();
		miniDroneLeftScript.Link( podLeft ,this );
		
		// Each drone is created at the launcher and sent toward its pod's local position through
		// localPositionTo.
		miniDroneLeftObj.transform.localPositionTo(1f, podLeft.localPosition, true);		
		miniDronesActive++;
		
		GameObject miniDroneRightObj = Instantiate( miniDronePrefab, launcherTransform.position , launcherTransform.rotation ) as GameObject;

		MiniDrone miniDroneRightScript = miniDroneRightObj.GetComponent<MiniDrone>();
		miniDroneRightScript.Link (podRight, this);
		
		miniDroneRightObj.transform.localPositionTo(1f, podRight.localPosition, true);
		
		miniDronesActive++;
		
		StartCoroutine(RechargeSpecial());
	}
	
	public void InformMiniDroneDestroyed(){
		miniDronesActive--;
	}
	
	public bool IsSpecialReady(){
		if( currentUpgradeLevel > 0 && !specialRecharging ){
			return true;
		} else {
			return false;
		}
	}

	protected void ConsumeCharge(){
		// The level is lowered along with Charges; at 0, IsSpecialReady returns false.
		currentUpgradeLevel--;
		
		Charges--;

		Messenger<int>.Broadcast( upgradeBroadcastCode , currentUpgradeLevel );
	}
	
	public IEnumerator RechargeSpecial(){
		specialRecharging = true;
		yield return waitTimeSpecialRecharge;
		specialRecharging = false;
	}
	
	public override void Upgrade() {

		// No upgrade is accepted while drones from a launch are still counted as active.
		if(miniDronesActive > 0){
			return;
		}

		base.Upgrade();
	}
	
	public override void ApplyUpgrade(){
		currentUpgradeLevel++;

		Messenger<int>.Broadcast( upgradeBroadcastCode , currentUpgradeLevel );

		// The level broadcast goes out before Charges changes, so it comes before the charges
		// broadcast.
		Charges++;
	}
	
	public int GetChargesLeft(){
		return Charges;
	}
}
