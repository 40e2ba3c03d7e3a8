using UnityEngine;

/// <summary>
/// The "_Main Game Controller" prefab in code: the object that lives across levels with the game's
/// services and their inspector data. The main screen's level places it (once: the copy kept by
/// DontDestroyOnLoad must not get a twin), and Resources.Load("_Main Game Controller") returns it.
/// </summary>
public static class MainGameControllerPrefab {

	public const string NAME = "_Main Game Controller";

	/// <summary>
	/// Components are added in Awake order: AchievementManager builds its achievements before
	/// GameController loads their saved state, and GameController.Instance is set before
	/// InventoryManager reads the per-rank cells.
	/// </summary>
	public static GameObject Build() {
		GameObject go = new GameObject(NAME);

		go.AddComponent<AchievementManager>();
		go.AddComponent<GameController>();

		InventoryManager inventory = go.AddComponent<InventoryManager>();
		inventory.fighterUpgradableEquipments = new UpgradableEquipment[] {
			Equipment("FTR_PROJECTILE_CANNON", DroneConfigController.PROJECTILE_CANNON, "equip_projectile_cannon", "Rapid fire kinetic cannons.", new int[] { 0, 4, 8, 0 }, new int[] { 1, 2, 3 }),
			Equipment("FTR_LASER_CANNON", DroneConfigController.LASER_CANNON, "equip_laser_cannon", "Piercing laser cannon.", new int[] { 0, 5, 10, 0 }, new int[] { 1, 2, 3 }),
			Equipment("FTR_MISSILE_LAUNCHER", DroneConfigController.MISSILE_LAUNCHER, "equip_missile_launcher", "Homing missiles.", new int[] { 0, 6, 12, 0 }, new int[] { 2, 3, 4 }),
			Equipment("FTR_NOVA_CANNON", DroneConfigController.NOVA_CANNON, "equip_nova_cannon", "A blast that wipes out the enemies around the drone.", new int[] { 0, 8, 15, 0 }, new int[] { 3, 4, 5 }),
			Equipment("FTR_MINI_DRONES", DroneConfigController.MINI_DRONE, "equip_mini_drones", "Escort drones with gatling lasers.", new int[] { 0, 0 }, new int[] { 4 }),
			Equipment("FTR_SHIELD", DroneConfigController.SHIELD, "equip_shield", "A force shield that absorbs damage.", new int[] { 0, 0 }, new int[] { 3 })
		};
		inventory.gunshipUpgradableEquipments = new UpgradableEquipment[] {
			Equipment("GUN_PROJECTILE_CANNON", DroneConfigController.PROJECTILE_CANNON, "equip_projectile_cannon", "Rapid fire kinetic cannons.", new int[] { 0, 4, 8, 0 }, new int[] { 1, 2, 3 }),
			Equipment("GUN_LASER_CANNON", DroneConfigController.LASER_CANNON, "equip_laser_cannon", "Piercing laser cannon.", new int[] { 0, 5, 10, 0 }, new int[] { 1, 2, 3 }),
			Equipment("GUN_MISSILE_LAUNCHER", DroneConfigController.MISSILE_LAUNCHER, "equip_missile_launcher", "Homing missiles.", new int[] { 0, 6, 12, 0 }, new int[] { 2, 3, 4 }),
			Equipment("GUN_GATLING_LASER", DroneConfigController.GATLING_LASER, "equip_gatling_laser", "A turret that sweeps the nearby enemies.", new int[] { 0, 8, 0 }, new int[] { 3, 4 }),
			Equipment("GUN_ENERGY_CANCELING_CANNON", DroneConfigController.ENERGY_CANCELING_CANNON, "equip_energy_canceling_cannon", "Blasts that shut enemy weapons down for a while.", new int[] { 0, 6, 12, 0 }, new int[] { 2, 3, 4 }),
			Equipment("GUN_BOMB_LAUNCHER", DroneConfigController.BOMB_LAUNCHER, "equip_bomb_launcher", "Bombs for ground targets.", new int[] { 0, 0 }, new int[] { 3 }),
			Equipment("GUN_SHIELD", DroneConfigController.SHIELD, "equip_shield", "A force shield that absorbs damage.", new int[] { 0, 0 }, new int[] { 3 })
		};

		go.AddComponent<AchievementController>();
		go.AddComponent<IntegrationManager>();

		NavigationController navigation = go.AddComponent<NavigationController>();
		// No busy-wait between scenes; the loading screen is an empty marker object.
		navigation.navigationDelay = 0f;
		GameObject loadingScreen = new GameObject("Loading Screen");
		loadingScreen.transform.parent = go.transform;
		navigation.loadingScreenPrefab = loadingScreen;

		go.AddComponent<StatisticsListenerController>();
		go.AddComponent<VisualFXUtil>();
		go.AddComponent<CameraUtil>();
		return go;
	}

	/// <summary>
	/// The max level is costsToEnergize.Length; costsToUpgrade[level] is the cost from that level
	/// to the next (index 0 unused, and the last one, at the max level, is never paid).
	/// </summary>
	private static UpgradableEquipment Equipment(string code, string name, string spriteName, string description, int[] costsToUpgrade, int[] costsToEnergize) {
		UpgradableEquipment equipment = new UpgradableEquipment();
		equipment.code = code;
		equipment.name = name;
		equipment.spriteName = spriteName;
		equipment.description = description;
		equipment.maxUpgradeLevel = costsToEnergize.Length;
		equipment.costsToUpgrade = costsToUpgrade;
		equipment.costsToEnergize = costsToEnergize;
		return equipment;
	}
}
