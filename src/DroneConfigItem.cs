/*
 * One loadout row, showing one equipment's energy level as a strip of level sprites with add and
 * remove buttons. Adding spends cells through DroneConfigController. When the row already sits at
 * the equipment's upgrade level, adding opens the upgrade popup instead, and that popup may call
 * Upgrade. Every change broadcasts "Drone Config Updated"; each enabled row listens for it and
 * refreshes, so the buttons follow the shared cell count.
 */
using UnityEngine;

public class DroneConfigItem : MonoBehaviour {
		
	public UISprite 	equipmentSprite;
	public UILabel 		equipmentName;
	public UISprite[] 	levelSprites;
	public Color 		noEnergyColor;
	public Color		minimumEnergyColor;
	public Color 		energizedColor;
	public Color 		lockedColor;
	public UIButton 	downgradeButton;
	public UIButton		upgradeButton;
	
	private UpgradableEquipment uEquip;
	/// <summary>
	/// Level given by SetData, which is the floor for removing energy.
	/// </summary>
	private int minimumEnergyLevel;
	private int currentEnergyLevel;
	
	private void OnEnable() {
		Messenger.AddListener("Drone Config Updated", UpdateUI);
	}
	
	private void OnDisable() {
		Messenger.RemoveListener("Drone Config Updated", UpdateUI);
	}
	
	public void SetData(UpgradableEquipment equip, int minimumLevel=0) {
		equipmentSprite.spriteName = equip.spriteName;
		equipmentName.text = equip.name;
		
		uEquip = equip;
		minimumEnergyLevel = minimumLevel;
		currentEnergyLevel = minimumLevel;
		UpdateLevelSprites();
		UpdateButtons();
	}
	
	void OnClickAddEnergy() {
		// Energy can't go past the upgrade level already bought, so the row offers an upgrade
		// instead.
		if(currentEnergyLevel == uEquip.currentUpgradeLevel) {
			DroneConfigController.Instance.GetUpgradePopupController().Open(this, uEquip);
		} else {
			AddEnergy();
		}
	}
	
	private void AddEnergy() {
		
		// costsToEnergize[n] is the price of going from level n to n+1. Removing at level n
		// refunds index n-1, which equals what was paid.
		if(DroneConfigController.Instance.UseEnergyFromPool(
			uEquip.name, 
			uEquip.costsToEnergize[currentEnergyLevel])) {
			currentEnergyLevel++;
			Messenger.Broadcast("Drone Config Updated");
		}
	}
	
	void OnClickRemoveEnergy() {
		
		if(DroneConfigController.Instance.ReturnEnergyToPool(
			uEquip.name, 
			uEquip.costsToEnergize[currentEnergyLevel-1])) {
			currentEnergyLevel--;
			Messenger.Broadcast("Drone Config Updated");
		}	
	}
	
	public void Upgrade() {
		
		// A successful upgrade immediately energizes the newly unlocked level.
		if(InventoryManager.Instance.UpgradeEquipment(uEquip)) {
			AddEnergy();
			UpdateUI();
			
			DroneConfigController.Instance.UpdateAvailableCellsUI();
		}
	}
	
	private void UpdateUI() {
		UpdateLevelSprites();
		UpdateButtons();
	}
	
	/// <summary>
	/// Sprite i stands for level i+1. For example, with max 4, minimum 1, current 2 and upgrade
	/// level 3, the sprites get the minimum, energized, no-energy and locked colors. Locked
	/// overrides the other colors, and sprites past the max level are disabled.
	/// </summary>
	private void UpdateLevelSprites() {
		int levelBind = 1;
		for(int i=0; i<levelSprites.Length; i++) {			
			if(levelBind <= uEquip.maxUpgradeLevel) {
				if (levelBind <= minimumEnergyLevel) {
					levelSprites[i].color = minimumEnergyColor;
				} else if (levelBind <= currentEnergyLevel) {
					levelSprites[i].color = energizedColor;
				} else {
					levelSprites[i].color = noEnergyColor;
				}
				
				if (levelBind > uEquip.currentUpgradeLevel) {
					levelSprites[i].color = lockedColor;
				}
				
			} else {
				// disable
				levelSprites[i].enabled = false;
				
			}
			levelBind++;
			levelSprites[i].MarkAsChanged();
		}	
	}
	
	void UpdateButtons() {
		if(currentEnergyLevel != 0 && currentEnergyLevel > minimumEnergyLevel)
			downgradeButton.isEnabled = true;
		else
			downgradeButton.isEnabled = false;
		
		// Stays enabled at the upgrade-level cap, so the player can open the upgrade popup.
		if(currentEnergyLevel < uEquip.maxUpgradeLevel && InventoryManager.Instance.EnergyCells > 0)
			upgradeButton.isEnabled = true;
		else
			upgradeButton.isEnabled = false;
	}
}
