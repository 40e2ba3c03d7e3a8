/*
 * Keeps the player's energy and science cell counts and the upgrade level of each fighter and
 * gunship equipment item, saved in PlayerPrefs. Awake registers a singleton that survives scene
 * loads, loads the saved data and subscribes to collection, promotion, mission end and mission
 * load messages. Collected cells stay in memory until a completed mission or a promotion saves
 * them. Each mission load rereads the saved values, so cells from an unsaved run are dropped.
 * Upgrades spend science cells and save at once.
 */
using UnityEngine;

// Stores and saves the player's cells and equipment upgrade levels
public class InventoryManager : MonoBehaviour {
	
	/// <summary>
	/// Whether this key exists decides in LoadPersistedData if a save is present at all.
	/// </summary>
	private const string ENERGY_CELLS = "INV_ENERGY_CELLS";
	private const string SCIENCE_CELLS = "INV_SCIENCE_CELLS";	
	
	/// <summary>
	/// Prefix for per-item keys with the item's code appended, so items that share a code also
	/// share one saved level.
	/// </summary>
	private const string EQUIP_LVL_UPGRADED = "INV_EQUIP_CURR_UPGRD_LVL";
	
	public UpgradableEquipment[] fighterUpgradableEquipments;
	public UpgradableEquipment[] gunshipUpgradableEquipments;
	
	/// <summary>
	/// Assigned in Awake, so the most recently woken manager replaces any earlier one.
	/// </summary>
	public static InventoryManager Instance; 
	
	public int EnergyCells {get; set;}
	public int ScienceCells {get; set;}
	
	void Awake () {
		Instance = this;
		DontDestroyOnLoad (this.gameObject);
	
		// Loading runs before the subscriptions. When no save exists, ResetData reads
		// GameController.Instance, so that must already be set.
		LoadPersistedData();
		Messenger<string, int>.AddListener("Power Cell Collected", OnItemCollected);
		Messenger<Career.Rank>.AddListener("Pilot Promoted", OnPilotPromoted);
		Messenger<bool>.AddListener("Mission Ended", OnMissionEnded);
		Messenger.AddListener("Mission Loaded", OnMissionLoaded);
	}
	
	void OnDestroy() {
		Messenger<string, int>.RemoveListener("Power Cell Collected", OnItemCollected);
		Messenger<Career.Rank>.RemoveListener("Pilot Promoted", OnPilotPromoted);
		Messenger<bool>.RemoveListener("Mission Ended", OnMissionEnded);
		Messenger.RemoveListener("Mission Loaded", OnMissionLoaded);
	}
	
	/// <summary>
	/// Writes every tracked value and flushes to disk. It runs on a fresh start, after a completed
	/// mission, or when a caller asks.
	/// </summary>
	public void PersistData() {
		PlayerPrefs.SetInt(ENERGY_CELLS, EnergyCells);
		PlayerPrefs.SetInt(SCIENCE_CELLS, ScienceCells);
		
		// Fighter equipment
		foreach ( UpgradableEquipment equip in fighterUpgradableEquipments ) {
			PlayerPrefs.SetInt(EQUIP_LVL_UPGRADED + equip.code, equip.currentUpgradeLevel );
		}
		
		// Gunship equipment
		foreach ( UpgradableEquipment equip in gunshipUpgradableEquipments ) {
			PlayerPrefs.SetInt(EQUIP_LVL_UPGRADED + equip.code, equip.currentUpgradeLevel );
		}
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Saves only what an upgrade changes: the reduced science cell count and that item's new
	/// level.
	/// </summary>
	private void PersistEquipmentUpgrade(UpgradableEquipment equip) {
		PlayerPrefs.SetInt(SCIENCE_CELLS, ScienceCells);
		PlayerPrefs.SetInt(EQUIP_LVL_UPGRADED + equip.code, equip.currentUpgradeLevel );
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// A promotion changes only the two cell counts, so only those are written.
	/// </summary>
	private void PersistPilotPromotion() {
		PlayerPrefs.SetInt(ENERGY_CELLS, EnergyCells);
		PlayerPrefs.SetInt(SCIENCE_CELLS, ScienceCells);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Without the energy cell key, it starts fresh from the rank 0 amounts with every item at
	/// level 1, then saves. Otherwise it reads both counts and each item's level.
	/// </summary>
	public void LoadPersistedData() {
		if(!PlayerPrefs.HasKey(ENERGY_CELLS)) {
			ResetData();
			PersistData();
		} else {
			EnergyCells = PlayerPrefs.GetInt(ENERGY_CELLS);
			ScienceCells = PlayerPrefs.GetInt(SCIENCE_CELLS);
			
			// Fighter equipment
			foreach ( UpgradableEquipment equip in fighterUpgradableEquipments ) {
				// A missing equipment key reads as the starting level of 1.
				equip.currentUpgradeLevel = PlayerPrefs.GetInt(EQUIP_LVL_UPGRADED + equip.code, 1);
			}
			
			// Gunship equipment
			foreach ( UpgradableEquipment equip in gunshipUpgradableEquipments ) {
				equip.currentUpgradeLevel = PlayerPrefs.GetInt(EQUIP_LVL_UPGRADED + equip.code, 1);
			}
		}
	}
	
	/// <summary>
	/// Deletes every key this class writes, then reloads. The reload finds no energy key, so it
	/// resets and saves the defaults.
	/// </summary>
	public void CleanPersistedData() {
		PlayerPrefs.DeleteKey(ENERGY_CELLS);
		PlayerPrefs.DeleteKey(SCIENCE_CELLS);
		
		// Fighter equipment
		foreach ( UpgradableEquipment equip in fighterUpgradableEquipments ) {
			PlayerPrefs.DeleteKey(EQUIP_LVL_UPGRADED + equip.code );
		}
		
		// Gunship equipment
		foreach ( UpgradableEquipment equip in gunshipUpgradableEquipments ) {
			PlayerPrefs.DeleteKey(EQUIP_LVL_UPGRADED + equip.code );
		}
		
		PlayerPrefs.Save();
		LoadPersistedData();
	}
	
	/// <summary>
	/// Starting amounts come from index 0 of GameController's per-rank arrays.
	/// </summary>
	private void ResetData() {
		EnergyCells = GameController.Instance.energyCellsPerRank[0];
		ScienceCells = GameController.Instance.scienceCellsPerRank[0];
		
		// Fighter equipment
		foreach ( UpgradableEquipment equip in fighterUpgradableEquipments ) {
			equip.currentUpgradeLevel = 1;
		}
		
		// Gunship equipment
		foreach ( UpgradableEquipment equip in gunshipUpgradableEquipments ) {
			equip.currentUpgradeLevel = 1;
		}
	}
	
	/// <summary>
	/// The quantity argument is ignored. Each message adds exactly one, and any other item name
	/// changes nothing.
	/// </summary>
	private void OnItemCollected (string itemName, int currentQtd) {
		if(itemName == "Energy Cell") {
			EnergyCells++;
		} else if (itemName == "Science Intel") {
			ScienceCells++;
		}
	}
	
	/// <summary>
	/// The rank's enum value indexes the reward arrays, so a rank with value 2 adds
	/// energyCellsPerRank[2] and scienceCellsPerRank[2].
	/// </summary>
	private void OnPilotPromoted(Career.Rank newRank) {
		EnergyCells += GameController.Instance.energyCellsPerRank[(int)newRank];
		ScienceCells += GameController.Instance.scienceCellsPerRank[(int)newRank];
		PersistPilotPromotion();
	}
	
	/// <summary>
	/// A failed mission saves nothing, so the next mission load restores the last saved counts.
	/// </summary>
	private void OnMissionEnded(bool isMissionComplete) {
		if(isMissionComplete) {
			PersistData();
		}
	}
	
	private void OnMissionLoaded() {
		// when the drone gets destroyed, the player loses the items collected, so we reload the persisted data.
		LoadPersistedData();
	}
		
	/// <summary>
	/// Matches on the display name, not the code, within the array for the given class. It returns
	/// null when nothing matches or the class is neither Fighter nor Gunship.
	/// </summary>
	public UpgradableEquipment GetEquipment(DroneSpawnController.DroneClass droneClass, string name) {
		if(droneClass == DroneSpawnController.DroneClass.Fighter) {
			foreach ( UpgradableEquipment equip in fighterUpgradableEquipments ) {
				if(equip.name == name) {
					return equip;
				}
			}
		} else if (droneClass == DroneSpawnController.DroneClass.Gunship) {
			foreach ( UpgradableEquipment equip in gunshipUpgradableEquipments ) {
				if(equip.name == name) {
					return equip;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The cost is read at index currentUpgradeLevel, so level 1 costs costsToUpgrade[1]. The call
	/// returns false with no change if science cells are fewer than the cost or the item is at its
	/// max level. Otherwise it raises the level by one, deducts the cost and saves.
	/// </summary>
	public bool UpgradeEquipment(UpgradableEquipment equip) {
		int currUpgradeLevel = equip.currentUpgradeLevel;
		int costToUpgrade = equip.costsToUpgrade[currUpgradeLevel];
		
		if(costToUpgrade > ScienceCells || currUpgradeLevel >= equip.maxUpgradeLevel) {
			return false;
		}
		
		equip.currentUpgradeLevel++;
		ScienceCells -= costToUpgrade;
		
		PersistEquipmentUpgrade(equip);
		return true;
	}
}

/// <summary>
/// Serializable so Unity can store these fields inside the manager's arrays. The code builds the
/// save key, and the name is what GetEquipment matches.
/// </summary>
[System.Serializable]
public class UpgradableEquipment {
	public string code;
	public string name;
	public string description;
	public string spriteName;
	public int maxUpgradeLevel;
	
	/// <summary>
	/// UpgradeEquipment indexes this by the current upgrade level.
	/// </summary>
	public int[] costsToUpgrade;
	public int[] costsToEnergize;
	
	/// <summary>
	/// Starts at 1, the same level that ResetData and a missing save key give.
	/// </summary>
	public int currentUpgradeLevel = 1;
}
