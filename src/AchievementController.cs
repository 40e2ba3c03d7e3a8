/*
 * Decides whether an achievement unlocks. It returns true only for the call that unlocks it.
 * Mission achievements need a Complete mission and the named rule in IsRuleMet. Career
 * achievements copy a capped Career counter into their step count. Both kinds are read through
 * AchievementManager.Instance, which must have built its achievements first.
 */
using UnityEngine;

/// <summary>
/// The rules of the achievements: evaluated at the end of a mission, on the mission's statistic
/// (mission achievements) or the career's counters (career achievements).
/// </summary>
public class AchievementController : MonoBehaviour {

	public static AchievementController Instance;

	/// <summary>
	/// Upper bound in seconds on BossFightElapsedTime for Long Shot; the next field does the same
	/// for Air Superiority.
	/// </summary>
	public float longShotTimeLimit = 60f;
	public float airSuperiorityTimeLimit = 90f;
	/// <summary>
	/// Hull integrity percent (0-100) the escorted ship must keep for The Shield.
	/// </summary>
	public float shieldHullIntegrityThreshold = 75f;
	/// <summary>
	/// Least ScienceCellsCollected that earns Science Sweep.
	/// </summary>
	public int scienceSweepCellCount = 10;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Only a Complete mission unlocks. True only when the achievement became unlocked now.
	/// </summary>
	public bool CheckMissionAchievement(string achievementName, MissionStatistic statistic) {
		Achievement achievement = AchievementManager.Instance.GetAchievement(achievementName);
		// Unknown names and achievements already unlocked give false at once, so a repeated check
		// never reports a second unlock.
		if (achievement == null || achievement.CurrentStatus == Achievement.Status.Unlocked) {
			return false;
		}
		if (statistic.status != MissionStatistic.Status.Complete || !IsRuleMet(achievementName, statistic)) {
			return false;
		}
		// Mission achievements have one step, so the count jumps straight to the full goal.
		achievement.CurrentStepCount = achievement.steps;
		return true;
	}

	/// <summary>
	/// Sets the step count from the bound career counter. True only when the achievement became
	/// unlocked now.
	/// </summary>
	public bool CheckCareerAchievement(string achievementName) {
		Achievement achievement = AchievementManager.Instance.GetAchievement(achievementName);
		if (achievement == null || achievement.CurrentStatus == Achievement.Status.Unlocked) {
			return false;
		}
		// A counter past the goal is capped, e.g. 620 gun kills against Gunslinger's 500 steps
		// stores 500.
		int count = Mathf.Min(GetCareerCounter(achievementName), achievement.steps);
		if (count != achievement.CurrentStepCount) {
			achievement.CurrentStepCount = count;
		}
		// Status is read after the write, so true means this call's count reached the goal.
		return achievement.CurrentStatus == Achievement.Status.Unlocked;
	}

	/// <summary>
	/// Unknown names fall through to false; names sharing a rule share one case.
	/// </summary>
	private bool IsRuleMet(string achievementName, MissionStatistic ms) {
		switch (achievementName) {
			case "Perfect Shootout":
				// Each mob kind must be killed at least as often as it spawned; an empty table
				// passes.
				foreach (MobStat mob in ms.MobTable.Values) {
					if (mob.killCount < mob.spawnCount) {
						return false;
					}
				}
				return true;
			case "Sneaky":
				return !ms.TookCollisionDamage;
			case "Training is Over":
				return true;
			case "None Shall Pass":
				return !ms.UsedExtraDrone;
			case "Long Shot":
				// Zero fails although it is under the limit; e.g. 45 passes against 60, 61 fails.
				return ms.BossFightElapsedTime > 0f && ms.BossFightElapsedTime <= longShotTimeLimit;
			case "Air Superiority":
				return ms.BossFightElapsedTime > 0f && ms.BossFightElapsedTime <= airSuperiorityTimeLimit;
			case "The Shield":
				return ms.NpcShipHullIntegrity >= shieldHullIntegrityThreshold;
			case "Science Sweep":
				return ms.ScienceCellsCollected >= scienceSweepCellCount;
			case "Delayed Kill":
			case "Big Ships Can't Fly":
				return !ms.BossLaunched;
			case "Bombs Forbidden":
				return !ms.NpcShipBombed;
			case "Not a Target":
			case "Rays Forbidden":
				return !ms.TookRayGunDamage;
			case "Old School":
				return !ms.UsedBlastCannon && !ms.UsedMiniDrones;
			case "Primary Target Only":
				return ms.AllDefenseObjectsAlive;
			case "Grid Dancer":
				return !ms.TookGridRayDamage;
		}
		return false;
	}

	/// <summary>
	/// Names not listed here, such as every mission achievement, give 0.
	/// </summary>
	private int GetCareerCounter(string achievementName) {
		Career career = CareerRepository.Instance.GetCareer();
		switch (achievementName) {
			case AchievementManager.BOMBARDIER:
				return career.TargetsBombed;
			case AchievementManager.GUNSLINGER:
				return career.TargetsGunned;
			case AchievementManager.DISRUPTOR:
				return career.TargetsDisabled;
			case AchievementManager.SCAVENGER:
				return career.ItemsCollected;
			case AchievementManager.NOVA_MASTER:
				return career.TargetsBlastWithOneShot;
			case AchievementManager.SURVIVOR:
				return career.MissionsInARollWithoutDeath;
			case AchievementManager.UNTOUCHABLE:
				return career.MissionsInARollWithoutCollision;
			case AchievementManager.FLAWLESS_CAREER:
				int missionCount = CampaignAndMissionRepository.Instance.GetMissions().Count;
				// Flawless Career has one step, so 1 is the whole goal: every mission completed
				// and none ever failed.
				return (!career.FailedAnyMission && career.GetCompletedMissionsCount() == missionCount) ? 1 : 0;
		}
		return 0;
	}
}
