/*
 * Tracks kill targets per mob type. Start attaches one HUD bar per entry, stacked downward, and
 * maps each mob name to its entry. Mob-destroyed messages then update the bars. The main objective
 * reads kill counts from the level's mission statistic, not from the bars.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModDestructionObjective : BasicSurvivalObjective {
	
	public GameObject missionObjectiveHUDPrefab;
	public List<KillObjective> killObjectives = new List<KillObjective>();
	/// <summary>
	/// Keyed by mob name. Two entries for the same mob make Dictionary.Add throw in Start.
	/// </summary>
	private Dictionary<string, KillObjective> objectivesMap = new Dictionary<string, KillObjective>();
	
	// Use this for initialization
	void Start () {
		Messenger<string, int>.AddListener("Mob Destroyed", OnMobDestroyed);
		
		// The first bar sits at offset 0 and each later one 40 below the one before.
		int modifier = 0;
		foreach(KillObjective obj in killObjectives) {
			var modVect = new Vector3(0, modifier, 0);
			
			obj.Hud = HUDController.Instance.AttachMissionObjectiveBar(missionObjectiveHUDPrefab, modVect);
			obj.Hud.UpdateValue(0, obj.minimumKillCount);
			obj.Hud.objectiveSprite.spriteName = obj.mobSprite;
			
			objectivesMap.Add(obj.mob.mobName, obj);
			modifier -= 40;
		}
	}
	
	void OnDestroy() {
		Messenger<string, int>.RemoveListener("Mob Destroyed", OnMobDestroyed);
	}
	
	void OnMobDestroyed (string mobName, int killCount) {
		if(objectivesMap.ContainsKey(mobName)) {
			KillObjective obj = objectivesMap[mobName];
			
			// Counts past the target leave the bar alone, so with a target of 5 the bar stays at 5
			// of 5 after the sixth kill.
			if(killCount <= obj.minimumKillCount) {
				obj.Hud.UpdateValue(killCount, obj.minimumKillCount);
			}
		}
	}
	
	/// <summary>
	/// Every listed objective must be met, so an empty list passes.
	/// </summary>
	public override bool HasAccomplishedMainObjective() {
		MissionStatistic missionStatistic = LevelController.Instance.GetMissionStatistic();
		
		foreach(KillObjective obj in killObjectives) {			
			if(objectivesMap.ContainsKey(obj.mob.mobName)) {
				// A mob that never spawned has no entry in MobTable, so its objective is not met.
				MobStat stat = missionStatistic.GetMobStat(obj.mob.mobName);
				if(stat == null || stat.killCount < obj.minimumKillCount) {
					return false;
				}
			} else {
				// Reached only when Start has not mapped this mob's name.
				return false;
			}
		}
		
		return true;
	}
}

[System.Serializable]
public class KillObjective {
	public MissionObjectiveHUD Hud {get; set;}
	public string mobSprite;
	public Destructible mob;
	public int minimumKillCount;
}
