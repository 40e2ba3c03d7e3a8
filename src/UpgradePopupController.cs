/*
 * Shows an upgrade popup for one equipment item: Open fills it and remembers the calling drone
 * config item, and clicking upgrade asks that item to upgrade, then hides the popup.
 */
using UnityEngine;

public class UpgradePopupController : MonoBehaviour {

	public UISprite equipSprite;
	public UILabel equipName;
	public UILabel equipCurrentLevelValue;
	public UILabel upgradeCost;
	public UIButton upgradeButton;

	private DroneConfigItem configItem;

	void Start () {
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// configItem is only set in Open, so this expects Open to have run first.
	/// </summary>
	void OnClickUpgrade () {
		configItem.Upgrade();
		Close();
	}

	public void Open(DroneConfigItem callerConfigItem, UpgradableEquipment equip) {
		gameObject.SetActive(true);

		// disable upgrade if too expensive
		string colorStart = string.Empty;
		string colorEnd = string.Empty;
		upgradeButton.isEnabled = true;
		// Indexing by the current level needs a costsToUpgrade entry at that index.
		if (equip.costsToUpgrade[equip.currentUpgradeLevel] > InventoryManager.Instance.ScienceCells) {
			upgradeButton.isEnabled = false;
			colorStart = "[FF0000]";
			colorEnd = "[-]";
		}

		// store drone config caller
		configItem = callerConfigItem;

		// populate popup
		equipSprite.spriteName = equip.spriteName;
		equipName.text = equip.name;
		equipCurrentLevelValue.text = equip.currentUpgradeLevel.ToString();
		upgradeCost.text = "x" + colorStart + equip.costsToUpgrade[equip.currentUpgradeLevel] + colorEnd + " to next level";
	}

	public void Close() {
		gameObject.SetActive(false);
	}
}
