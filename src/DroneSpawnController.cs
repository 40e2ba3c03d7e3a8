/*
 * Spawns player drones under a spawn point and applies the PowerUpAction config to each one. From
 * the second spawn on, it also restores part of the weapon upgrade levels recorded from an earlier
 * drone. RecordEnergyStatus has to be called with the outgoing drone before the next
 * SpawnNewDrone, or the restored levels come from an older record or stay zero. Recording and
 * restoring both dispatch on whichever weapon system component is found, and the fighter is
 * checked first. The share kept is a percentage that GameController returns for the career's
 * difficulty.
 */
using UnityEngine;

public class DroneSpawnController : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake.
	/// </summary>
	public static DroneSpawnController Instance;

	public enum DroneClass {
		Fighter,
		Gunship
	}
	public DroneClass droneClass;

	public GameObject dronePrefab;
	public string droneHudSpriteName;
	public Transform spawnPoint;
	public bool autoApplyConfig = true;
	/// <summary>
	/// The first spawn receives only the config, with no retention, because nothing has been
	/// recorded yet.
	/// </summary>
	protected bool isFirstSpawn = true;
	
	/// <summary>
	/// Snapshot filled by RecordEnergyStatus and read by ApplyEnergyRetention; a fighter record
	/// leaves the gunship-only fields untouched, and a gunship record leaves the nova field
	/// untouched.
	/// </summary>
	protected int lastProjectileCannonsUpgrLvl;
	protected int lastLaserCannonsUpgrLvl;
	protected int lastMissileLaunchersUpgrLvl;
	protected int lastNovaCannonUpgradeUpgrLvl;
	protected int lastMiniDroneLauncherUprgLvl;
	protected int lastGatlingLaserTurretsUpgradeUpgrLvl = 0;
	protected int lastEccUpgrLvl = 0;
	protected int lastBombLauncherUpgrLvl = 0;
	
	public PowerUpAction droneConfig = new PowerUpAction();
	
	private void Awake() {
		Instance = this;
	}
	
	public virtual GameObject SpawnNewDrone() {
		GameObject drone = (GameObject) Instantiate(dronePrefab, spawnPoint.position, spawnPoint.rotation);
		// Parenting makes the drone move with the spawn point.
		drone.transform.parent = spawnPoint.transform;

		if (isFirstSpawn) {
			droneConfig.ApplyConfig(drone);
			isFirstSpawn = false;
		}
		else {
			droneConfig.ApplyConfig(drone);
			// Retention runs after the config, so the restored levels are applied on top of the
			// configured drone.
			ApplyEnergyRetention(drone);
		}
		return drone;
	}

    public virtual void RecordEnergyStatus(GameObject drone) {
    	// A drone carrying both components is treated as a fighter; a drone with neither records
    	// nothing.
    	if (drone.GetComponent<FighterWeaponSystem>()) {
	    		RecordEnergyStatus(drone.GetComponent<FighterWeaponSystem>());
	    		return;
    	}
    	if (drone.GetComponent<GunshipWeaponSystem>()) {
	    		RecordEnergyStatus(drone.GetComponent<GunshipWeaponSystem>());
	    		return;
    	}
    }
    
    public virtual void RecordEnergyStatus(FighterWeaponSystem fws) {
    	lastProjectileCannonsUpgrLvl = fws.GetProjectileCannonsUpgrLvl();
    	lastLaserCannonsUpgrLvl = fws.GetLaserCannonsUpgrLvl();
    	lastMissileLaunchersUpgrLvl = fws.GetMissileLaunchersUpgrLvl();
    	lastNovaCannonUpgradeUpgrLvl = fws.GetNovaCannonsUpgrLvl();
    }
    
    public virtual void RecordEnergyStatus(GunshipWeaponSystem gws) {
    	lastProjectileCannonsUpgrLvl = gws.GetProjectileCannonsUpgrLvl();
    	lastLaserCannonsUpgrLvl = gws.GetLaserCannonsUpgrLvl();
    	lastMissileLaunchersUpgrLvl = gws.GetMissileLaunchersUpgrLvl();
    	lastGatlingLaserTurretsUpgradeUpgrLvl = gws.GetGatlingLaserTurretUpgrLvl();
    	lastEccUpgrLvl = gws.GetEnergyCancelingCannonUpgrLvl();
    	lastBombLauncherUpgrLvl = gws.GetBombLauncherUpgrLvl();
    }

    protected virtual void ApplyEnergyRetention(GameObject drone) {
    	if (drone.GetComponent<FighterWeaponSystem>()) {
	    		ApplyEnergyRetention(drone.GetComponent<FighterWeaponSystem>());
	    		return;
    	}
    	if (drone.GetComponent<GunshipWeaponSystem>()) {
	    		ApplyEnergyRetention(drone.GetComponent<GunshipWeaponSystem>());
	    		return;
    	}
    }

    /// <summary>
    /// Each restored level is the recorded level times the percentage, rounded up.
    /// </summary>
    protected virtual void ApplyEnergyRetention(FighterWeaponSystem fws) {
    	int erpct = GameController.Instance.GetEnergyRetentionPercent(CareerRepository.Instance.GetCareer().DifficultyLevel);
    	// Rounding up means level 3 at 50 percent becomes 1.5, then 2; any level above 0 with a
    	// positive percentage keeps at least 1, and level 0 stays 0.
    	int projCannoUpgLvl = Mathf.CeilToInt(lastProjectileCannonsUpgrLvl * erpct / 100f);
    	int laserCannonUpgLvl = Mathf.CeilToInt(lastLaserCannonsUpgrLvl * erpct / 100f);
    	int missileCannonUpgLvl = Mathf.CeilToInt(lastMissileLaunchersUpgrLvl * erpct / 100f);
    	int novaCannonUpgrLvl = Mathf.CeilToInt(lastNovaCannonUpgradeUpgrLvl * erpct / 100f);
    	
		// Each computed level is passed to the weapon system's upgrade method for that weapon
		// type.
		fws.UpgradeProjectileCannons(projCannoUpgLvl);
		fws.UpgradeLaserCannons(laserCannonUpgLvl);
		fws.UpgradeMissileLaunchers(missileCannonUpgLvl);
		fws.UpgradeNovaCannons(novaCannonUpgrLvl);
    }
    
    protected virtual void ApplyEnergyRetention(GunshipWeaponSystem gws) {
    	// The same rounding-up calculation as the fighter overload, applied to the gunship's six
    	// weapon types.
    	int erpct = GameController.Instance.GetEnergyRetentionPercent(CareerRepository.Instance.GetCareer().DifficultyLevel);
    	int projCannoUpgLvl = Mathf.CeilToInt(lastProjectileCannonsUpgrLvl * erpct / 100f);
    	int laserCannonUpgLvl = Mathf.CeilToInt(lastLaserCannonsUpgrLvl * erpct / 100f);
    	int missileCannonUpgLvl = Mathf.CeilToInt(lastMissileLaunchersUpgrLvl * erpct / 100f);
    	int gatlingLaserTurretUpgLvl = Mathf.CeilToInt(lastGatlingLaserTurretsUpgradeUpgrLvl * erpct / 100f);
    	int eccUpgLvl = Mathf.CeilToInt(lastEccUpgrLvl * erpct / 100f);
    	int bombLauncherUpgLvl = Mathf.CeilToInt(lastBombLauncherUpgrLvl * erpct / 100f);

    	gws.UpgradeProjectileCannons(projCannoUpgLvl);
		gws.UpgradeLaserCannons(laserCannonUpgLvl);
		gws.UpgradeMissileLaunchers(missileCannonUpgLvl);
		gws.UpgradeGattlingLaserTurrets(gatlingLaserTurretUpgLvl);
		gws.UpgradeEnergyCancelingCannons(eccUpgLvl);
    	gws.UpgradeBombLauncher(bombLauncherUpgLvl);
    }
}
