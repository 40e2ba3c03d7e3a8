/*
 * A projectile cannon with three levels. Level 1 keeps the base stats, while levels 2 and 3 switch
 * to faster ammo and a shorter fire rate precomputed in Awake. Every level picks an ammo material.
 */
using UnityEngine;

public class ProjectileCannon : Cannon {

	public Material[] upgradeAmmoMaterials;

	protected Material   currentAmmoMaterial;

	protected float ammoMovementSpeedLevel2;
	protected float fireRateLevel2;
	protected float ammoMovementSpeedLevel3;
	protected float fireRateLevel3;
	
	public float ammoMovementSpeedModifierLevel2 = 1.5f;
	public float fireRateModifierLevel2 		 = 0.75f;
	public float ammoMovementSpeedModifierLevel3 = 1.5f;
	public float fireRateModifierLevel3 		 = 0.5f;

	protected override void Awake() {
		base.Awake();

		maxUpgradeLevel = 3;

		// Example with speed 20, fireRate 1 and the default modifiers: level 2 gets 30 and 0.75,
		// and level 3 gets 45 and 0.375.
		ammoMovementSpeedLevel2 = currentAmmoMovementSpeed * ammoMovementSpeedModifierLevel2;
		fireRateLevel2 			= fireRate * fireRateModifierLevel2;

		ammoMovementSpeedLevel3 = ammoMovementSpeedLevel2 * ammoMovementSpeedModifierLevel3;
		fireRateLevel3 			= fireRateLevel2 * fireRateModifierLevel3;
	}

	protected override void FireAmmo( Vector3 position, Quaternion rotation ){
		GameObject obj = GetAmmo( position, rotation );
		Ammo scriptM = obj.GetComponent<Ammo>() as Ammo;
		scriptM.SetMaterial( currentAmmoMaterial );

		scriptM.Fly( currentAmmoMovementSpeed );
	}
	
	public override void ApplyUpgrade(){
		currentUpgradeLevel++;
		
		switch(currentUpgradeLevel){
		case 1: // base cannon
			break;
		case 2:
			currentAmmoMovementSpeed = ammoMovementSpeedLevel2;
			fireRate = fireRateLevel2;
			// The recharge wait is rebuilt because WaitForSeconds keeps the duration it was made
			// with.
			rechargeTime = new WaitForSeconds(fireRate);
			break;
		case 3:
			currentAmmoMovementSpeed = ammoMovementSpeedLevel3;
			fireRate = fireRateLevel3;
			rechargeTime = new WaitForSeconds(fireRate);
			break;
		}

		SetCurrentMaterial();
	}

	protected void SetCurrentMaterial(){
		if(upgradeAmmoMaterials.Length == 0){
			return;
		}
		
		if(currentUpgradeLevel > 0){
			// Level 1 uses element 0; an empty array leaves currentAmmoMaterial unchanged.
			currentAmmoMaterial = upgradeAmmoMaterials[currentUpgradeLevel-1];
		}
	}
}
