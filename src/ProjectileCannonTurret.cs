/*
 * A turret cannon that fires one shot from each barrel's position and rotation at once, then
 * starts a single recharge.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProjectileCannonTurret : Cannon {
	
	public List<GameObject> barrels = new List<GameObject>();
	
	public override void Fire() {

		if(!recharging && currentUpgradeLevel > 0){

			// With an empty barrels list no shot fires, but the recharge still starts.
			foreach(GameObject barrelObj in barrels) {
				FireAmmo( barrelObj.transform.position, barrelObj.transform.rotation );
			}
			
			StartCoroutine( Recharge() );
		}
	}
}
