/*
 * Tracks an item-collection objective. Start attaches a HUD bar at zero progress and listens for
 * collection messages, and the bar shows progress capped at the target. The main objective passes
 * once the level inventory holds enough of the item.
 */
using UnityEngine;

public class CollectObjective : BasicSurvivalObjective {
	
	public GameObject missionObjectiveHUDPrefab;
	
	public string itemName = "Energy Cell";
	public int minimumMissionItems = 4;
	public string objectiveSpriteName = "mo_energy_cell";
	
	private MissionObjectiveHUD objectivesHud;
	
	void Start () {
		Messenger<string, int>.AddListener("Power Cell Collected", OnCollectItem);
		
		objectivesHud = HUDController.Instance.AttachMissionObjectiveBar(missionObjectiveHUDPrefab);
		objectivesHud.UpdateValue(0, minimumMissionItems);
		objectivesHud.objectiveSprite.spriteName = objectiveSpriteName;
	}
	
	void OnDestroy() {
		Messenger<string, int>.RemoveListener("Power Cell Collected", OnCollectItem);
	}
	
	/// <summary>
	/// Reads the level inventory rather than the HUD count; a missing key counts as nothing
	/// collected.
	/// </summary>
	public override bool HasAccomplishedMainObjective() {
		if(LevelController.Instance.Inventory.ContainsKey(itemName) && LevelController.Instance.Inventory[itemName] >= minimumMissionItems) {
			return true;
		} else {
			return false;
		}
	}
	
	void OnCollectItem(string collectedItemName, int currentCount) {
		
		if(itemName == collectedItemName) {
			int currValue = currentCount;
			// Clamps the shown value, so with a target of 4 a fifth cell still shows 4 of 4.
			if(currValue >= minimumMissionItems) {
				currValue = minimumMissionItems;
			}
			
			objectivesHud.UpdateValue(currValue, minimumMissionItems);
		}
	}
}
