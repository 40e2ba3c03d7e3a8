/*
 * Collects a fighter's child weapons in Awake and fires the projectile cannons and laser on each
 * timed cycle from the base class. It also raises weapon levels, either from pickups or on
 * request. OnTriggerEnter upgrades one weapon type by a single step for each WeaponUpgrade
 * collider it touches. The Upgrade...(level) methods repeat Upgrade until a target level is
 * reached, and the getters report current levels. Awake must run before any of these, because
 * every other member reads the references it caches.
 */
using UnityEngine;

public class FighterWeaponSystem : DroneWeaponSystem
{
	protected ProjectileCannon[] projectileCannons;
	protected LaserCannon laserCannon;
	protected MissileLauncher missileLauncher;
	protected BlastCannon novaCannon;
    protected MiniDroneLauncher miniDroneLauncher;

    protected override void Awake ()
	{
		base.Awake ();

		// Every ProjectileCannon under the object is kept, while each other slot holds the first
		// match found, or null when there is none.
		projectileCannons = GetComponentsInChildren<ProjectileCannon> ();
		laserCannon = GetComponentInChildren<LaserCannon> ();
		missileLauncher = GetComponentInChildren<MissileLauncher> ();
		novaCannon = GetComponentInChildren<BlastCannon> ();
        miniDroneLauncher = GetComponentInChildren<MiniDroneLauncher>();
    }

	/// <summary>
	/// Only the projectile cannons and the laser fire automatically; the missile launcher, nova
	/// cannon and mini-drone launcher are not part of this cycle.
	/// </summary>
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
			
			switch(upgrade.type)
			{
			case WeaponUpgrade.UpgradeType.ProjectileCannon:
				{
					foreach (ProjectileCannon projCannon in projectileCannons) 
					{
						projCannon.Upgrade ();
					}
				}
				break;
			case WeaponUpgrade.UpgradeType.LaserCannon:
			{
				laserCannon.Upgrade ();
				break;
			}
			case WeaponUpgrade.UpgradeType.MissileLauncher:
			{
				missileLauncher.Upgrade ();
				break;
			}
			case WeaponUpgrade.UpgradeType.NovaCannon:
			{
				novaCannon.Upgrade ();
				break;
			}
            case WeaponUpgrade.UpgradeType.MiniDroneLauncher:
                {
                    // Only this case checks for a missing weapon, so a fighter without a launcher
                    // ignores this pickup.
                    if (miniDroneLauncher) miniDroneLauncher.Upgrade();
                    break;
                }
            }
		}
	}

	public virtual void UpgradeProjectileCannons (int targetUpgradeLevel)
	{
		// The level is read from the first cannon only, and all cannons are upgraded together so
		// they stay level with it. For example, cannons at 1 with a target of 3 take two passes,
		// upgrading every cannon each time.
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

	public virtual void UpgradeNovaCannons (int targetUpgradeLevel)
	{
		while (novaCannon.GetCurrentUpgradeLevel () < targetUpgradeLevel) 
		{
			novaCannon.Upgrade ();
		}
	}

    public virtual void UpgradeMiniDroneLauncher(int targetUpgradeLevel)
    {
        if (miniDroneLauncher)
        {
            while (miniDroneLauncher.GetCurrentUpgradeLevel() < targetUpgradeLevel)
            {
                miniDroneLauncher.Upgrade();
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

    public virtual int GetNovaCannonsUpgrLvl()
    {
        return novaCannon.GetCurrentUpgradeLevel();
    }

    public virtual int GetMiniDroneLauncherUpgrLvl()
    {
        if (miniDroneLauncher)
            return miniDroneLauncher.GetCurrentUpgradeLevel();
        return 0;
    }
}
