using UnityEngine;

/// <summary>
/// Gunship weapons, as FighterWeaponSystem for the fighter: only projectile and laser cannons
/// auto-fire; the gatling laser turret, energy canceling cannon and bomb launcher fire from their
/// special buttons and are held here so they can be upgraded. The tactical gunship has no bomb
/// launcher and the bomber no energy canceling cannon, so those two are optional.
/// </summary>
public class GunshipWeaponSystem : DroneWeaponSystem
{
	protected ProjectileCannon[] projectileCannons;
	protected LaserCannon laserCannon;
	protected MissileLauncher missileLauncher;
	protected GatlingLaserTurret gatlingLaserTurret;
	protected EnergyCancelingCannon energyCancelingCannon;
	protected BombLauncher bombLauncher;

	protected override void Awake ()
	{
		base.Awake ();

		projectileCannons = GetComponentsInChildren<ProjectileCannon> ();
		laserCannon = GetComponentInChildren<LaserCannon> ();
		missileLauncher = GetComponentInChildren<MissileLauncher> ();
		gatlingLaserTurret = GetComponentInChildren<GatlingLaserTurret> ();
		energyCancelingCannon = GetComponentInChildren<EnergyCancelingCannon> ();
		bombLauncher = GetComponentInChildren<BombLauncher> ();
	}

	protected override void FireAutomatedGunGroup()
	{
		FireAutomatedWeapons (projectileCannons);
		FireAutomatedWeapon (laserCannon);
	}

	protected virtual void OnTriggerEnter (Collider col)
	{
		if(col.CompareTag ("WeaponUpgrade")) 
		{
			WeaponUpgrade upgrade = col.gameObject.GetComponent<WeaponUpgrade>();

			// Fighter-only upgrades (nova cannon, mini drones) are ignored.
			switch(upgrade.type)
			{
			case WeaponUpgrade.UpgradeType.ProjectileCannon:
				foreach (ProjectileCannon projCannon in projectileCannons) 
				{
					projCannon.Upgrade ();
				}
				break;
			case WeaponUpgrade.UpgradeType.LaserCannon:
				laserCannon.Upgrade ();
				break;
			case WeaponUpgrade.UpgradeType.MissileLauncher:
				missileLauncher.Upgrade ();
				break;
			case WeaponUpgrade.UpgradeType.GatlingLaserTurret:
				gatlingLaserTurret.Upgrade ();
				break;
			case WeaponUpgrade.UpgradeType.EnergyCancelingCannon:
				if (energyCancelingCannon) energyCancelingCannon.Upgrade ();
				break;
			case WeaponUpgrade.UpgradeType.BombLauncher:
				if (bombLauncher) bombLauncher.Upgrade ();
				break;
			}
		}
	}

	/// <summary>
	/// As in FighterWeaponSystem, each Upgrade* loop never ends if the target is above the
	/// weapon's maximum level.
	/// </summary>
	public virtual void UpgradeProjectileCannons (int targetUpgradeLevel)
	{
		while (projectileCannons[0].GetCurrentUpgradeLevel () < targetUpgradeLevel) 
		{
			foreach (ProjectileCannon projCannon in projectileCannons) 
			{
				projCannon.Upgrade();
			}
		}
	}

	public virtual void UpgradeLaserCannons (int targetUpgradeLevel)
	{
		while (laserCannon.GetCurrentUpgradeLevel () < targetUpgradeLevel) 
		{
			laserCannon.Upgrade ();
		}
	}

	public virtual void UpgradeMissileLaunchers (int targetUpgradeLevel)
	{
		while (missileLauncher.GetCurrentUpgradeLevel () < targetUpgradeLevel) 
		{
			missileLauncher.Upgrade ();
		}
	}

	public virtual void UpgradeGattlingLaserTurrets (int targetUpgradeLevel)
	{
		while (gatlingLaserTurret.GetCurrentUpgradeLevel () < targetUpgradeLevel) 
		{
			gatlingLaserTurret.Upgrade ();
		}
	}

	public virtual void UpgradeEnergyCancelingCannons (int targetUpgradeLevel)
	{
		if (energyCancelingCannon)
		{
			while (energyCancelingCannon.GetCurrentUpgradeLevel () < targetUpgradeLevel) 
			{
				energyCancelingCannon.Upgrade ();
			}
		}
	}

	public virtual void UpgradeBombLauncher (int targetUpgradeLevel)
	{
		if (bombLauncher)
		{
			while (bombLauncher.GetCurrentUpgradeLevel () < targetUpgradeLevel) 
			{
				bombLauncher.Upgrade ();
			}
		}
	}

	public virtual int GetProjectileCannonsUpgrLvl()
	{
		return projectileCannons[0].GetCurrentUpgradeLevel();
	}

	public virtual int GetLaserCannonsUpgrLvl()
	{
		return laserCannon.GetCurrentUpgradeLevel();
	}

	public virtual int GetMissileLaunchersUpgrLvl()
	{
		return missileLauncher.GetCurrentUpgradeLevel();
	}

	public virtual int GetGatlingLaserTurretUpgrLvl()
	{
		return gatlingLaserTurret.GetCurrentUpgradeLevel();
	}

	/// <summary>
	/// With no cannon (bomber), 0 is returned as the level.
	/// </summary>
	public virtual int GetEnergyCancelingCannonUpgrLvl()
	{
		if (energyCancelingCannon)
			return energyCancelingCannon.GetCurrentUpgradeLevel();
		return 0;
	}

	/// <summary>
	/// With no launcher (tactical), 0 is returned as the level.
	/// </summary>
	public virtual int GetBombLauncherUpgrLvl()
	{
		if (bombLauncher)
			return bombLauncher.GetCurrentUpgradeLevel();
		return 0;
	}
}
