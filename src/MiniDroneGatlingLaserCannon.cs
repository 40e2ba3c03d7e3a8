/*
 * A Gatling laser that can fire on its own every frame and tints each shot with a material chosen
 * from the level at Start.
 */
using UnityEngine;

public class MiniDroneGatlingLaserCannon : GatlingLaserCannon {
	
	protected int 		 ammoDamageModifier;
	protected Material   currentAmmoMaterial;
	public Material[]    upgradeAmmoMaterials;
	
	protected override void Start() {
		base.Start();
		SetCurrentMaterial();
	}

	protected void Update(){
		if(autofire){
			// Fire checks recharging itself, so calling it every frame only shoots when the cannon
			// is ready.
			Fire();
		}
	}

	protected override void FireAmmo( Vector3 position, Quaternion rotation ){
		GameObject obj =  GetAmmo( position, rotation );
		Ammo scriptM = obj.GetComponent<Ammo>() as Ammo;
		scriptM.DamageModifier = ammoDamageModifier;
		scriptM.SetMaterial( currentAmmoMaterial );
		scriptM.Fly( currentAmmoMovementSpeed );
	}
	
	protected void SetCurrentMaterial(){
		if(upgradeAmmoMaterials.Length == 0){
			return;
		}
		
		if(currentUpgradeLevel > 0){
			currentAmmoMaterial = upgradeAmmoMaterials[currentUpgradeLevel-1];
		}
	}
}
