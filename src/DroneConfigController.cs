/*
 * Drives the drone loadout panel, where the player spreads energy cells over a drone's equipment
 * before flying. Start copies the spawn controller's config into a private working copy and adds
 * that config's energyAvailable to the inventory's energy cells. It then builds one row per
 * equipment item the drone prefab can carry. Rows call UseEnergyFromPool and ReturnEnergyToPool,
 * which move cells between the inventory and the working copy's per-equipment counters. Accept
 * hands the copy to the spawn controller and persists the inventory, while Abort reloads the
 * persisted inventory and leaves the scene, so the copy is thrown away.
 */
using UnityEngine;

public class DroneConfigController : MonoBehaviour {

	public const string PROJECTILE_CANNON 			= "Projectile Cannon";
	public const string LASER_CANNON 				= "Laser Cannon";
	public const string MISSILE_LAUNCHER 			= "Missile Launcher";
	public const string NOVA_CANNON 				= "Nova Cannon";
	public const string MINI_DRONE 					= "Mini Drones";
	public const string GATLING_LASER 				= "Gatling Laser";
	public const string ENERGY_CANCELING_CANNON		= "Energy Canceling Cannon";
	public const string BOMB_LAUNCHER				= "Bomb Launcher";
	public const string SHIELD						= "Shield";
	
	/// <summary>
	/// Set in Awake, so rows and the upgrade popup can reach it from their Start or later.
	/// </summary>
	public static DroneConfigController Instance;
	
	public GameObject 			droneConfigUI;
	public UISprite 			droneSprite;
	public UILabel 				energyAvailableLabel;
	public UILabel 				scienceAvailableLabel;
	public UITable 				configTable;
	public GameObject 			droneConfigItemPrefab;
	public UpgradePopupController upgradePopupController;
	
	/// <summary>
	/// Working copy edited by the rows. The spawn controller's own config is only replaced on
	/// accept.
	/// </summary>
	private PowerUpAction droneConfig;
	
	void Awake() {
		Instance = this;
	}
	
	// Use this for initialization
	void Start () {
		droneSprite.spriteName = DroneSpawnController.Instance.droneHudSpriteName;
		// Cloning keeps the spawn controller's config unchanged until the player accepts.
		droneConfig = CloneDroneConfig(DroneSpawnController.Instance.droneConfig);
		// Must run before the rows are built, because each row's SetData enables its upgrade
		// button only when EnergyCells is above zero.
		SetEnergyPool();
		CreateConfigItems();
		
		// With auto-apply the panel is still built but hidden at once; HUDPanelsController then
		// shows the HUD instead of this panel.
		if(DroneSpawnController.Instance.autoApplyConfig)
			droneConfigUI.SetActive(false);
	}
	
	/// <summary>
	/// Every drone gets the projectile, laser, missile and shield rows; the other rows depend on an
	/// exact match of the prefab name. For example, "Fighter Drone - MD" gets items 01 to 05 plus
	/// 09, and "Gunship Drone - Bomber" gets 01 to 03, 06, 08 and 09. Each row starts at the
	/// config's current counter, and that counter also becomes the floor the row cannot be lowered
	/// below.
	/// </summary>
	private void CreateConfigItems() {

		GameObject cGO = null;
		DroneConfigItem dci = null;
		string droneName = DroneSpawnController.Instance.dronePrefab.name;
		UpgradableEquipment ue = null;
			
		// Projectile
		ue = InventoryManager.Instance.GetEquipment(DroneSpawnController.Instance.droneClass, PROJECTILE_CANNON);
		cGO = NGUITools.AddChild(configTable.gameObject, droneConfigItemPrefab);
		cGO.name = "Item 01";
		dci = cGO.GetComponentInChildren<DroneConfigItem>();
		dci.SetData(ue, droneConfig.projectileCannon);
			
		// Laser
		ue = InventoryManager.Instance.GetEquipment(DroneSpawnController.Instance.droneClass, LASER_CANNON);
		cGO = NGUITools.AddChild(configTable.gameObject, droneConfigItemPrefab);
		cGO.name = "Item 02";
		dci = cGO.GetComponentInChildren<DroneConfigItem>();
		dci.SetData(ue, droneConfig.laserCannon);
			
		// Missile
		ue = InventoryManager.Instance.GetEquipment(DroneSpawnController.Instance.droneClass, MISSILE_LAUNCHER);
		cGO = NGUITools.AddChild(configTable.gameObject, droneConfigItemPrefab);
		cGO.name = "Item 03";
		dci = cGO.GetComponentInChildren<DroneConfigItem>();
		dci.SetData(ue, droneConfig.missileLauncher);
			
		if(droneName == "Fighter Drone" || droneName == "Fighter Drone - MD") {
			// Nova Cannon
			ue = InventoryManager.Instance.GetEquipment(DroneSpawnController.Instance.droneClass, NOVA_CANNON);
			cGO = NGUITools.AddChild(configTable.gameObject, droneConfigItemPrefab);
			cGO.name = "Item 04";
			dci = cGO.GetComponentInChildren<DroneConfigItem>();
			dci.SetData(ue, droneConfig.novaCannon);
		}
		
		if(droneName == "Fighter Drone - MD") {
			// Mini Drones
			ue = InventoryManager.Instance.GetEquipment(DroneSpawnController.Instance.droneClass, MINI_DRONE);
			cGO = NGUITools.AddChild(configTable.gameObject, droneConfigItemPrefab);
			cGO.name = "Item 05";
			dci = cGO.GetComponentInChildren<DroneConfigItem>();
			dci.SetData(ue, droneConfig.miniDroneLauncher);
		}
		
		if(droneName == "Gunship Drone - Tactical" || droneName == "Gunship Drone - Bomber") {
			// Gatling Laser
			ue = InventoryManager.Instance.GetEquipment(DroneSpawnController.Instance.droneClass, GATLING_LASER);
			cGO = NGUITools.AddChild(configTable.gameObject, droneConfigItemPrefab);
			cGO.name = "Item 06";
			dci = cGO.GetComponentInChildren<DroneConfigItem>();
			dci.SetData(ue, droneConfig.gatlingLaser);
		}
		
		if(droneName == "Gunship Drone - Tactical") {
			// Energy Canceling Cannon
			ue = InventoryManager.Instance.GetEquipment(DroneSpawnController.Instance.droneClass, ENERGY_CANCELING_CANNON);
			cGO = NGUITools.AddChild(configTable.gameObject, droneConfigItemPrefab);
			cGO.name = "Item 07";
			dci = cGO.GetComponentInChildren<DroneConfigItem>();
			dci.SetData(ue, droneConfig.energyCancelingCannon);
		}
		
		if(droneName == "Gunship Drone - Bomber") {
			// Bomb Launcher
			ue = InventoryManager.Instance.GetEquipment(DroneSpawnController.Instance.droneClass, BOMB_LAUNCHER);
			cGO = NGUITools.AddChild(configTable.gameObject, droneConfigItemPrefab);
			cGO.name = "Item 08";
			dci = cGO.GetComponentInChildren<DroneConfigItem>();
			dci.SetData(ue, droneConfig.bombLauncher);
		}
		
		// shield
		ue = InventoryManager.Instance.GetEquipment(DroneSpawnController.Instance.droneClass, SHIELD);
		// The shield is a bool in the config, so its row starts at level 0 or 1.
		int baseEnergy = 0;
		if(droneConfig.activateShield)
			baseEnergy=1;
		cGO = NGUITools.AddChild(configTable.gameObject, droneConfigItemPrefab);
		cGO.name = "Item 09";
		dci = cGO.GetComponentInChildren<DroneConfigItem>();
		dci.SetData(ue, baseEnergy);
		
		// Reposition lays out all the children once they have been added.
		configTable.Reposition();
		UpdateAvailableCellsUI();
	}
	
	public void UpdateAvailableCellsUI() {
		energyAvailableLabel.text = InventoryManager.Instance.EnergyCells.ToString();
		scienceAvailableLabel.text = InventoryManager.Instance.ScienceCells.ToString();
	}
	
	void OnClickAccept() {

		// Hands over the working copy object itself rather than a new clone.
		DroneSpawnController.Instance.droneConfig = droneConfig;	
		
		HUDPanelsController panelsCont = FindObjectOfType(typeof(HUDPanelsController)) as HUDPanelsController;
		panelsCont.HideConfigPanel();
		// Persisting here keeps the cells spent and any upgrades bought in the panel.
		InventoryManager.Instance.PersistData();
	}
	
	void OnClickAbort() {
		// Reloading the persisted inventory undoes every cell moved in this panel, including the
		// pool added in SetEnergyPool, along with any upgrades.
		InventoryManager.Instance.LoadPersistedData();
		NavigationController.Instance.NavigateTo("Game Screen", true);
	}
	
	public UpgradePopupController GetUpgradePopupController() {
		return upgradePopupController;
	}
	
	/// <summary>
	/// Puts the config's stored energy into the same inventory pool the rows draw from.
	/// </summary>
	private void SetEnergyPool() {
		InventoryManager.Instance.EnergyCells += droneConfig.energyAvailable;
	}
	
	/// <summary>
	/// Lowers the named equipment's counter (or clears the shield) and refunds energyToReturn to
	/// the inventory. A name that matches no case changes nothing and returns false. No check stops
	/// a counter from going below zero; the row's minimum level is what prevents that.
	/// </summary>
	public bool ReturnEnergyToPool(string equipmentName, int energyToReturn) {
		bool result = false;
		switch (equipmentName) {
  			case PROJECTILE_CANNON:
				droneConfig.projectileCannon--;
				result = true;
				break;
  			case LASER_CANNON:
				droneConfig.laserCannon--;
				result = true;
				break;
  			case MISSILE_LAUNCHER:
				droneConfig.missileLauncher--;
				result = true;
				break;
				
  			case NOVA_CANNON:
				droneConfig.novaCannon--;
				result = true;
				break;
				
  			case MINI_DRONE:
				droneConfig.miniDroneLauncher--;
				result = true;
				break;
				
  			case GATLING_LASER:
				droneConfig.gatlingLaser--;
				result = true;
				break;
				
  			case ENERGY_CANCELING_CANNON:
				droneConfig.energyCancelingCannon--;
				result = true;
				break;
				
  			case BOMB_LAUNCHER:
				droneConfig.bombLauncher--;
				result = true;
				break;
			
			case SHIELD:
				droneConfig.activateShield = false;
				result = true;
				break;
		}
		
		// Cells are refunded only when the name matched, so an unknown name never adds energy.
		if(result) {
			InventoryManager.Instance.EnergyCells += energyToReturn;
			UpdateAvailableCellsUI();
		}
		
		return result;
	}
	
	/// <summary>
	/// Checks affordability before touching the config. For example, with 3 cells a cost of 4
	/// returns false and nothing changes, while a cost of 3 raises the counter and leaves 0 cells.
	/// </summary>
	public bool UseEnergyFromPool(string equipmentName, int energyToConsume) {
		
		if(energyToConsume > InventoryManager.Instance.EnergyCells) {
			return false;
		}
		
		bool result = false;
		
		switch (equipmentName) {
  			case PROJECTILE_CANNON:
				droneConfig.projectileCannon++;
				result = true;
				break;
  			case LASER_CANNON:
				droneConfig.laserCannon++;
				result = true;
				break;
  			case MISSILE_LAUNCHER:
				droneConfig.missileLauncher++;
				result = true;
				break;
				
  			case NOVA_CANNON:
				droneConfig.novaCannon++;
				result = true;
				break;
				
  			case MINI_DRONE:
				droneConfig.miniDroneLauncher++;
				result = true;
				break;
				
  			case GATLING_LASER:
				droneConfig.gatlingLaser++;
				result = true;
				break;
				
  			case ENERGY_CANCELING_CANNON:
				droneConfig.energyCancelingCannon++;
				result = true;
				break;
				
  			case BOMB_LAUNCHER:
				droneConfig.bombLauncher++;
				result = true;
				break;
			
			case SHIELD:
				droneConfig.activateShield = true;
				result = true;
				break;
		}
		
		if(result) {
			InventoryManager.Instance.EnergyCells -= energyToConsume;
			UpdateAvailableCellsUI();
		}
		
		return result;
	}
	
	/// <summary>
	/// Copies field by field, so any PowerUpAction field not listed here takes its default value in
	/// the copy.
	/// </summary>
	private PowerUpAction CloneDroneConfig(PowerUpAction master) {
		
		PowerUpAction clone = new PowerUpAction() {
			energyAvailable = master.energyAvailable,
			projectileCannon = master.projectileCannon,
			laserCannon = master.laserCannon,
			missileLauncher = master.missileLauncher,
			novaCannon = master.novaCannon,
			miniDroneLauncher = master.miniDroneLauncher,
			gatlingLaser = master.gatlingLaser,
			energyCancelingCannon = master.energyCancelingCannon,
			bombLauncher = master.bombLauncher,
			activateShield = master.activateShield
		};
		
		return clone;
	}
}
