using UnityEngine;

/// <summary>
/// A drone's energy loadout: the level of each weapon and whether the shield is on. The loadout
/// screen edits it; ApplyConfig raises a drone's weapons to these levels (never lowers them).
/// </summary>
[System.Serializable]
public class GenericDroneConfig {

	public int energyAvailable;
	public int projectileCannon;
	public int laserCannon;
	public int missileLauncher;
	public int novaCannon;
	public int miniDroneLauncher;
	public int gatlingLaser;
	public int energyCancelingCannon;
	public int bombLauncher;
	public bool activateShield;

	/// <summary>
	/// Goes through the drone's FighterWeaponSystem or GunshipWeaponSystem. A level above a
	/// weapon's maximum never ends the weapon system's upgrade loop, so the levels must stay within
	/// the weapons' maxima. The shield needs an EquipmentSystem on the drone.
	/// </summary>
	public void ApplyConfig(GameObject drone) {
		FighterWeaponSystem fws = drone.GetComponent<FighterWeaponSystem>();
		if(fws) {
			fws.UpgradeProjectileCannons(projectileCannon);
			fws.UpgradeLaserCannons(laserCannon);
			fws.UpgradeMissileLaunchers(missileLauncher);
			fws.UpgradeNovaCannons(novaCannon);
			fws.UpgradeMiniDroneLauncher(miniDroneLauncher);
		}

		GunshipWeaponSystem gws = drone.GetComponent<GunshipWeaponSystem>();
		if(gws) {
			gws.UpgradeProjectileCannons(projectileCannon);
			gws.UpgradeLaserCannons(laserCannon);
			gws.UpgradeMissileLaunchers(missileLauncher);
			gws.UpgradeGattlingLaserTurrets(gatlingLaser);
			gws.UpgradeEnergyCancelingCannons(energyCancelingCannon);
			gws.UpgradeBombLauncher(bombLauncher);
		}

		if(activateShield) {
			drone.GetComponent<EquipmentSystem>().ActivateShield();
		}
	}
}
