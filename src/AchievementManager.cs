/*
 * Holds every achievement in a dictionary keyed by name, built once in Awake with fixed goals and
 * ids. Retrieve overwrites that initial state with whatever PlayerPrefs holds, so it must run
 * after Awake. PersistData writes the state of all of them back. The list methods return sorted
 * copies, and AchievementController reads single entries through GetAchievement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Builds every achievement in code (as MedalRepository builds medals) and saves their status,
/// step count and date in PlayerPrefs under "&lt;achievement name&gt;_&lt;suffix&gt;".
/// </summary>
public class AchievementManager : MonoBehaviour {

	public static AchievementManager Instance;

	/// <summary>
	/// Career achievements, each bound to one Career counter (see AchievementController).
	/// </summary>
	public const string BOMBARDIER = "Bombardier";
	public const string GUNSLINGER = "Gunslinger";
	public const string DISRUPTOR = "Disruptor";
	public const string SCAVENGER = "Scavenger";
	public const string NOVA_MASTER = "Nova Master";
	public const string SURVIVOR = "Survivor";
	public const string UNTOUCHABLE = "Untouchable";
	public const string FLAWLESS_CAREER = "Flawless Career";

	/// <summary>
	/// Key suffixes; the full key is name, underscore, suffix, e.g. "Nova Master_ACHIEV_STEPS".
	/// </summary>
	private const string ACHIEV_STATUS = "ACHIEV_STATUS";
	private const string ACHIEV_STEPS = "ACHIEV_STEPS";
	private const string ACHIEV_DATE = "ACHIEV_DATE";

	/// <summary>
	/// Keyed by display name. The names are also the PlayerPrefs key prefix, so renaming one
	/// orphans its saved state.
	/// </summary>
	private Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

	void Awake() {
		Instance = this;
		// Instance is set before building, and every entry exists before any Retrieve or lookup.
		CreateAchievements();
	}

	private void CreateAchievements() {
		// Mission achievements, in the order of the missions that award them.
		AddMission(1, true, "Perfect Shootout", "Destroy every enemy in 'Basic Shootout'.");
		AddMission(2, true, "Sneaky", "Complete 'Move and Maneuver' without a collision.");
		AddMission(3, true, "Training is Over", "Complete 'Move and Maneuver'.");
		AddMission(4, true, "None Shall Pass", "Complete 'Turkey Shoot' with your first drone.");
		AddMission(5, true, "Long Shot", "Destroy the Power Generator quickly in 'Bomb Run'.");
		AddMission(6, true, "The Shield", "Keep the Survey Ship's hull in good shape in 'Shields Up'.");
		AddMission(7, true, "Air Superiority", "Take down the Battleship quickly in 'Rocket 'em'.");
		AddMission(8, false, "Science Sweep", "Collect plenty of Science Intel in 'Deep Scan'.");
		AddMission(9, false, "Delayed Kill", "Complete 'Tail' without the transport launching early.");
		AddMission(10, false, "Bombs Forbidden", "Keep the Survey Ship from being bombed in 'Crash Site'.");
		AddMission(11, false, "Not a Target", "Complete 'Runaway' without ray gun damage.");
		AddMission(12, false, "Old School", "Complete 'Knock Knock' without the Nova Cannon or Mini Drones.");
		AddMission(13, false, "Primary Target Only", "Complete 'Paveway' leaving every defense object alive.");
		AddMission(14, false, "Big Ships Can't Fly", "Complete 'Eagle's Nest' before the big ship launches.");
		AddMission(15, false, "Grid Dancer", "Complete 'Strike 'em All' without grid ray damage.");
		AddMission(16, false, "Rays Forbidden", "Complete 'Death from Above' without ray gun damage.");

		// Career achievements: steps is the counter value to reach.
		Add(BOMBARDIER, Achievement.Group.Mastery, 1, 100, true, false, "Destroy 100 targets with bombs.");
		Add(GUNSLINGER, Achievement.Group.Mastery, 2, 500, true, false, "Destroy 500 targets with your guns.");
		Add(DISRUPTOR, Achievement.Group.Mastery, 3, 50, true, false, "Disable 50 targets.");
		Add(SCAVENGER, Achievement.Group.Mastery, 4, 200, true, false, "Collect 200 items.");
		Add(NOVA_MASTER, Achievement.Group.Mastery, 5, 10, true, false, "Destroy 10 targets with one Nova Cannon blast.");
		Add(SURVIVOR, Achievement.Group.Mastery, 6, 5, true, false, "Complete 5 missions in a row without losing a drone.");
		Add(UNTOUCHABLE, Achievement.Group.Mastery, 7, 5, true, false, "Complete 5 missions in a row without a collision.");
		Add(FLAWLESS_CAREER, Achievement.Group.Game, 1, 1, true, true, "Complete every mission without ever failing one.");
	}

	/// <summary>
	/// Mission achievements always have one step and start visible.
	/// </summary>
	private void AddMission(int order, bool isFree, string name, string description) {
		Add(name, Achievement.Group.Mission, order, 1, isFree, false, description);
	}

	private void Add(string name, Achievement.Group group, int order, int steps, bool isFree, bool startHidden, string description) {
		Achievement achievement = new Achievement();
		achievement.name = name;
		achievement.group = group;
		achievement.order = order;
		achievement.steps = steps;
		achievement.isFree = isFree;
		achievement.startHidden = startHidden;
		achievement.description = description;
		// Integer math with the multiply first, e.g. a group value of 250 gives 10 * 250 / 100 =
		// 25; values under 10 give 0.
		achievement.points = 10 * (int)group / 100;
		achievement.spriteName = "achievement_" + group.ToString().ToLower();
		// Apostrophes are dropped and spaces become underscores, e.g. "Big Ships Can't Fly" gives
		// "achievement_big_ships_cant_fly". Both services share this id.
		string id = "achievement_" + name.ToLower().Replace("'", "").Replace(' ', '_');
		achievement.googleGameServiceID = id;
		achievement.gameCenterID = id;
		// Visible achievements start Locked; hidden ones show up with their first progress.
		achievement.SetValues(startHidden ? Achievement.Status.Hidden : Achievement.Status.Locked, 0, DateTime.MinValue);
		// Dictionary.Add throws on a repeated name, so each name may appear once.
		achievements.Add(name, achievement);
	}

	/// <summary>
	/// Loads the saved state of every achievement that has one; the others keep their initial
	/// state.
	/// </summary>
	public void Retrieve() {
		foreach (Achievement achievement in achievements.Values) {
			// Only the status key is tested; a missing steps key reads as 0.
			if (PlayerPrefs.HasKey(achievement.name + "_" + ACHIEV_STATUS)) {
				DateTime date = new DateTime();
				// A date that fails to parse leaves the default DateTime.
				DateTime.TryParse(PlayerPrefs.GetString(achievement.name + "_" + ACHIEV_DATE), out date);
				// The saved int is cast straight back to Status.
				achievement.SetValues(
					(Achievement.Status)PlayerPrefs.GetInt(achievement.name + "_" + ACHIEV_STATUS),
					PlayerPrefs.GetInt(achievement.name + "_" + ACHIEV_STEPS),
					date);
			}
		}
	}

	public void PersistData() {
		foreach (Achievement achievement in achievements.Values) {
			PlayerPrefs.SetInt(achievement.name + "_" + ACHIEV_STATUS, (int)achievement.CurrentStatus);
			PlayerPrefs.SetInt(achievement.name + "_" + ACHIEV_STEPS, achievement.CurrentStepCount);
			// Only the date is stored, so the time of day is lost and reads back as midnight.
			PlayerPrefs.SetString(achievement.name + "_" + ACHIEV_DATE, achievement.LastModifiedDate.ToLongDateString());
		}
		// Flushes the PlayerPrefs writes to storage.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Null for an unknown name.
	/// </summary>
	public Achievement GetAchievement(string achievementName) {
		// Callers must handle the null for an unknown name.
		if (achievements.ContainsKey(achievementName)) {
			return achievements[achievementName];
		}
		return null;
	}

	/// <summary>
	/// Every achievement, sorted by group, then order.
	/// </summary>
	public List<Achievement> ListAchievements() {
		List<Achievement> result = new List<Achievement>(achievements.Values);
		// List.Sort is not stable, so entries with equal grouped orders may come back in any
		// order.
		result.Sort(CompareGroupedOrder);
		return result;
	}

	/// <summary>
	/// The Mastery and Game achievements, sorted by group, then order.
	/// </summary>
	public List<Achievement> ListCareerAchievements() {
		List<Achievement> result = new List<Achievement>();
		// Filters the sorted list, so the result keeps that order.
		foreach (Achievement achievement in ListAchievements()) {
			if (achievement.group != Achievement.Group.Mission) {
				result.Add(achievement);
			}
		}
		return result;
	}

	private int CompareGroupedOrder(Achievement a, Achievement b) {
		return a.GetGroupedOrder().CompareTo(b.GetGroupedOrder());
	}
}
