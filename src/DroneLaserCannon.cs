/*
 * A laser cannon with three upgrade levels that fires two shots per trigger, each carrying a
 * damage modifier and material set by the current level.
 */
using UnityEngine;

public class DroneLaserCannon : LaserCannon {
	
	public Material[] upgradeAmmoMaterials;
	
	protected int 		 ammoDamageModifier;
	protected Material   currentAmmoMaterial;
	
	protected override void Awake() {
		base.Awake();
		maxUpgradeLevel = 3;
	}
	
	public override void Fire() {
		if(IsReady()){
			// Shots fan 30 degrees either side of the barrel's yaw. For example, barrel yaw 90
			// gives 120 and 60; pitch and roll are dropped.
			float leftOffsetAngle  = barrel.eulerAngles.y + 30;
			float rightOffsetAngle = barrel.eulerAngles.y - 30;

			FireAmmo( barrel.position, Quaternion.Euler( new Vector3(0, leftOffsetAngle, 0) ) );
			FireAmmo( barrel.position, Quaternion.Euler( new Vector3(0, rightOffsetAngle, 0) ) );

			StartCoroutine(Recharge());
		}
	}
	
	protected override void FireAmmo( Vector3 position, Quaternion rotation ){
		GameObject obj = GetAmmo( position, rotation );
		Ammo scriptM = obj.GetComponent<Ammo>() as Ammo;
		scriptM.DamageModifier = ammoDamageModifier;
		scriptM.SetMaterial( currentAmmoMaterial );
		
		scriptM.Fly( currentAmmoMovementSpeed );
	}
	
	public override void ApplyUpgrade(){
		currentUpgradeLevel++;
		
		switch(currentUpgradeLevel){
		case 1:
			ammoDamageModifier = 0;
			break;
		case 2:
			ammoDamageModifier = 1;
			break;
		case 3:
			ammoDamageModifier = 2;
			break;
		}
		
		SetCurrentMaterial();
	}
	
	protected void SetCurrentMaterial(){
		if(upgradeAmmoMaterials.Length == 0){
			return;
		}
		
		if(currentUpgradeLevel > 0){
			// Level 1 uses element 0, level 2 element 1, and so on; an empty array leaves the
			// material unchanged.
			currentAmmoMaterial = upgradeAmmoMaterials[currentUpgradeLevel-1];
		}
	}
}
