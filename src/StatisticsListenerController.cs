/*
 * Turns game messages into statistics. Awake subscribes one handler per message and OnDestroy
 * removes each one. Handlers either raise counters on the repository's career or set flags on the
 * level's current mission statistic. At mission end, those flags decide whether the career's
 * no-death and no-collision streaks grow or reset.
 */
using UnityEngine;

public class StatisticsListenerController : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake, so the latest listener to wake replaces any earlier one.
	/// </summary>
	public static StatisticsListenerController Instance;
	
	// Use this for initialization
	void Awake () {
		Instance = this;
		Messenger.AddListener("Drone Destroyed", OnDroneDestroyed);
		Messenger.AddListener("Drone Collision Damaged", OnDroneCollisionDamaged);
		Messenger.AddListener("Target Bombed", OnTargetBombed);
		Messenger.AddListener("Target Gunned", OnTargetGunned);
		Messenger.AddListener("Target Disabled", OnTargetDisabled);
		Messenger<string, int>.AddListener("Power Cell Collected", OnItemCollected);
		Messenger<int>.AddListener("Nova Blast Fired", OnNovaBlastFired);
		Messenger<bool>.AddListener("Mission Ended", OnMissionEnded);
		Messenger.AddListener("Mission Failure", OnMissionFailure);
		Messenger<bool>.AddListener("Defense Objects Check", OnDefenseObjectsCheck);
		Messenger.AddListener("Used Blast Cannon", OnBlastCannonFired);
		Messenger.AddListener("Used Mini Drones", OnMiniDronesActivated);
	}
	
	void OnDestroy() {
		Messenger.RemoveListener("Drone Destroyed", OnDroneDestroyed);
		Messenger.RemoveListener("Drone Collision Damaged", OnDroneCollisionDamaged);
		Messenger.RemoveListener("Target Bombed", OnTargetBombed);
		Messenger.RemoveListener("Target Gunned", OnTargetGunned);
		Messenger.RemoveListener("Target Disabled", OnTargetDisabled);
		Messenger<string, int>.RemoveListener("Power Cell Collected", OnItemCollected);
		Messenger<int>.RemoveListener("Nova Blast Fired", OnNovaBlastFired);
		Messenger<bool>.RemoveListener("Mission Ended", OnMissionEnded);
		Messenger.RemoveListener("Mission Failure", OnMissionFailure);
		Messenger<bool>.RemoveListener("Defense Objects Check", OnDefenseObjectsCheck);
		Messenger.RemoveListener("Used Blast Cannon", OnBlastCannonFired);
		Messenger.RemoveListener("Used Mini Drones", OnMiniDronesActivated);
	}
	
	void OnTargetBombed() {
		Career career = CareerRepository.Instance.GetCareer();
		career.TargetsBombed++;
	}
	
	void OnTargetGunned() {
		Career career = CareerRepository.Instance.GetCareer();
		career.TargetsGunned++;
	}
	
	void OnTargetDisabled() {
		Career career = CareerRepository.Instance.GetCareer();
		career.TargetsDisabled++;
	}
	
	/// <summary>
	/// Every collected item adds to the career total. Only the two named kinds add to the mission's
	/// cell counts, and the quantity argument is unused.
	/// </summary>
	void OnItemCollected(string itemName, int currentQtd) {
		Career career = CareerRepository.Instance.GetCareer();
		career.ItemsCollected++;
		
		if(itemName == "Energy Cell") {
			LevelController.Instance.GetMissionStatistic().EnergyCellsCollected++;
		} else if (itemName == "Science Intel") {
			LevelController.Instance.GetMissionStatistic().ScienceCellsCollected++;
		}
	}
	
	/// <summary>
	/// Keeps a high-water mark: a record of 3 becomes 5 after a 5-target blast but stays 3 after a
	/// 2-target one.
	/// </summary>
	void OnNovaBlastFired (int targetsDestroyed) {
		Career career = CareerRepository.Instance.GetCareer();
		
		if(targetsDestroyed > career.TargetsBlastWithOneShot) {
			career.TargetsBlastWithOneShot = targetsDestroyed;
		}
	}
	
	/// <summary>
	/// Losing a drone marks the mission as having used an extra drone, which resets the no-death
	/// streak when the mission ends.
	/// </summary>
	void OnDroneDestroyed() {
		LevelController.Instance.GetMissionStatistic().UsedExtraDrone = true;
	}
	
	void OnDroneCollisionDamaged() {
		LevelController.Instance.GetMissionStatistic().TookCollisionDamage = true;
	}
	
	/// <summary>
	/// Runs on success and failure alike, and each streak is judged on its own. A no-death streak
	/// of 4 becomes 5 when no extra drone was used, and any drone loss sets it to 0.
	/// </summary>
	void OnMissionEnded(bool isMissionComplete) {
		MissionStatistic missionStatistic = LevelController.Instance.GetMissionStatistic();
		Career career = CareerRepository.Instance.GetCareer();
		
		if(missionStatistic.UsedExtraDrone) {
			career.MissionsInARollWithoutDeath = 0;
		} else {
			career.MissionsInARollWithoutDeath++;
		}
		
		if(missionStatistic.TookCollisionDamage) {
			career.MissionsInARollWithoutCollision = 0;
		} else {
			career.MissionsInARollWithoutCollision++;
		}
	}
	
	/// <summary>
	/// Sets a career flag that nothing here clears.
	/// </summary>
	void OnMissionFailure() {
		Career career = CareerRepository.Instance.GetCareer();
		career.FailedAnyMission = true;
	}
	
	/// <summary>
	/// Overwritten on each check, so the last report before the mission ends is the one kept.
	/// </summary>
	void OnDefenseObjectsCheck (bool areAllAlive) {
		LevelController.Instance.GetMissionStatistic().AllDefenseObjectsAlive = areAllAlive;
	}
	
	void OnBlastCannonFired() {
		LevelController.Instance.GetMissionStatistic().UsedBlastCannon = true;
	}
	
	void OnMiniDronesActivated() {
		LevelController.Instance.GetMissionStatistic().UsedMiniDrones = true;
	}
}
