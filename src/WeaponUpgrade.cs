/*
 * Collectible pickup tagged with one of eight weapon upgrade types, with the base collection
 * behaviour.
 */
using UnityEngine;

public class WeaponUpgrade : Collectible {
	
	public enum UpgradeType {
		ProjectileCannon,
		MissileLauncher,
		LaserCannon,
		NovaCannon,
		MiniDroneLauncher,
		GatlingLaserTurret,
		EnergyCancelingCannon,
		BombLauncher
	}
	
	public UpgradeType type;

}
