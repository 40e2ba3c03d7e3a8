using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does Unity's part for one play-through and prints a transcript. It registers the levels, loads the
/// main screen and runs frames; it clicks as a player would (New Game, the loadout's energy and accept buttons,
/// the summary's next button, the loadout's abort), flies the drone toward pickups through the input axes, and
/// prints each level loaded, each HUD change and each screen's labels. Every job runs through the game's classes.
/// </summary>
public static class Program {

	static string level = "";
	static GameObject droneSeen;
	static GameBoxMovement.GameSpeed speedSeen;
	static readonly HashSet<int> seen = new HashSet<int>();

	public static int Main() {
		string prefs = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH");
		Ui.Say("PlayerPrefs file: " + (string.IsNullOrEmpty(prefs) ? "the default in the user's data folder (UNITY_PLAYERPREFS_PATH moves it)" : prefs));
		// The game's own console lines (Debug.Log) are kept, marked apart from the transcript.
		Console.SetOut(new PrefixWriter(Ui.Out, "      . "));
		Messenger<string, int>.AddListener("Mob Destroyed", (mob, kills) => Ui.Say(Stamp() + "Destroyed: " + mob + " (kills: " + kills + ")"));
		Messenger<string, int>.AddListener("Power Cell Collected", (item, count) => Ui.Say(Stamp() + "Collected: " + item + " (" + count + " this mission)"));

		Levels.Register();
		Engine.LoadLevel(Levels.MainScreen);
		string failure = MainScreen() ?? Loadout(true) ?? Mission() ?? Summary() ?? ControlRoom();
		if (failure != null) {
			Ui.Say("STOPPED: " + failure);
			return 1;
		}
		Ui.Say("");
		Ui.Say("The play-through is over.");
		return 0;
	}

	static string MainScreen() {
		Frames(0.2f);
		MainScreenController menu = Object.FindObjectOfType<MainScreenController>();
		Ui.Print("Main screen", menu.gameObject);
		bool career = menu.resumeButton.GetComponent<UIButton>().isEnabled;
		Ui.Say(career ? "  A saved career (a later run): Continue is enabled, New Game asks first."
			: "  No saved career (a first run): Continue is disabled.");
		if (!career) {
			Ui.Click(menu.resumeButton.gameObject);
		}
		Ui.Click(menu.newButton.gameObject);
		if (career) {
			Frames(0.1f);
			AlertBoxController alert = Object.FindObjectOfType<AlertBoxController>();
			if (alert == null) {
				return "New Game did not ask for confirmation";
			}
			Ui.Print("Alert box", alert.gameObject);
			Ui.Click(Ui.Find(alert.gameObject, "Yes Button"), alert.gameObject, "OnYes");
		}
		return Until(() => level == CampaignAndMissionRepository.CP01_M01, 5f) ? null : "New Game did not start the first mission";
	}

	/// <summary>The loadout panel: energy into the laser cannon, then accept (or abort, back to the control room).</summary>
	static string Loadout(bool accept) {
		if (!Until(() => DroneConfigController.Instance != null && DroneConfigController.Instance.configTable.transform.childCount > 0, 3f)) {
			return "no loadout panel";
		}
		Frames(0.4f);
		GameObject panel = DroneConfigController.Instance.gameObject;
		Ui.Print("Drone loadout", panel);
		if (!accept) {
			Ui.Click(Ui.Find(panel, "Abort Button"), panel, "OnClickAbort");
			return null;
		}
		foreach (DroneConfigItem row in panel.GetComponentsInChildren<DroneConfigItem>()) {
			if (row.equipmentName.text == DroneConfigController.LASER_CANNON) {
				Ui.Click(row.upgradeButton.gameObject, row.gameObject, "OnClickAddEnergy");
				Ui.Say("  | " + Ui.Row(row) + "  energy cells left: " + DroneConfigController.Instance.energyAvailableLabel.text);
			}
		}
		Ui.Click(Ui.Find(panel, "Accept Button"), panel, "OnClickAccept");
		PowerUpAction config = DroneSpawnController.Instance.droneConfig;
		Ui.Say("  Drone config: projectile cannons " + config.projectileCannon + ", laser cannon " + config.laserCannon
			+ ", missile launcher " + config.missileLauncher + ", nova cannon " + config.novaCannon);
		return null;
	}

	/// <summary>Flies the mission to its end; the drone steers toward pickups.</summary>
	static string Mission() {
		bool ended = Until(() => {
			Steer();
			return SummaryController.Instance.summaryUI.activeSelf;
		}, 120f);
		Input.SetAxis("Horizontal", 0f);
		return ended ? null : "the mission did not end";
	}

	static void Steer() {
		GameObject drone = LevelController.Instance.GetDrone();
		float axis = 0f;
		if (drone != null) {
			foreach (MissionItem item in Object.FindObjectsOfType<MissionItem>()) {
				axis = Mathf.Clamp((item.transform.position.x - drone.transform.position.x) / 2f, -1f, 1f);
			}
		}
		Input.SetAxis("Horizontal", axis);
	}

	/// <summary>The summary panel, then its next button until the level changes.</summary>
	static string Summary() {
		Frames(0.5f);
		SummaryController summary = SummaryController.Instance;
		Ui.Print("Mission summary", summary.summaryUI, true);
		string mission = level;
		for (int i = 0; i < 4 && level == mission; i++) {
			if (!Ui.Click(summary.outButton.gameObject)) {
				Ui.Click(summary.outButton.controlRoomBtn.gameObject);
			}
			if (!Until(() => level != mission, 0.5f)) {
				Ui.Print("Mission summary", summary.summaryUI, true);
			}
		}
		return level != mission ? null : "the summary's buttons did not leave the mission";
	}

	/// <summary>The next mission's loadout, aborted to the control room, whose medal case is printed.</summary>
	static string ControlRoom() {
		if (level != Levels.GameScreen) {
			string failure = Loadout(false);
			if (failure != null || !Until(() => level == Levels.GameScreen, 5f)) {
				return failure ?? "abort did not go to the control room";
			}
		}
		Frames(0.2f);
		Ui.Print("Medal case", Object.FindObjectOfType<MedalCaseDataController>().gameObject, true);
		return null;
	}

	static void Frames(float seconds) {
		Until(() => false, seconds);
	}

	/// <summary>Runs frames until done (true) or maxSeconds; after each frame it reports what changed.</summary>
	static bool Until(Func<bool> done, float maxSeconds) {
		return Engine.RunUntil(() => {
			Watch();
			return done();
		}, maxSeconds);
	}

	static void Watch() {
		if (Application.loadedLevelName != level) {
			level = Application.loadedLevelName;
			Ui.Say("");
			Ui.Say("== Level loaded: " + level);
			speedSeen = GameBoxMovement.GameSpeed.Normal;
		}
		if (HUDController.Instance != null) {
			Ui.WatchLabels(Stamp() + "HUD ", HUDController.Instance.gameObject);
		}
		if (LevelController.Instance == null) {
			return;
		}
		GameObject drone = LevelController.Instance.GetDrone();
		if (drone != null && drone != droneSeen) {
			droneSeen = drone;
			Ui.Say(Stamp() + "Drone launched: " + drone.name);
		}
		if (GameBoxMovement.Instance.MovementSpeed != speedSeen) {
			speedSeen = GameBoxMovement.Instance.MovementSpeed;
			Ui.Say(Stamp() + "Game box speed: " + speedSeen);
		}
		foreach (EnemyShip ship in Object.FindObjectsOfType<EnemyShip>()) {
			if (seen.Add(ship.GetInstanceID())) {
				Ui.Say(Stamp() + "Enemy ship appears: " + ship.mobName + " at z=" + ship.transform.position.z.ToString("0"));
			}
		}
		foreach (Collectible item in Object.FindObjectsOfType<Collectible>()) {
			if (seen.Add(item.GetInstanceID())) {
				Ui.Say(Stamp() + "Pickup dropped: " + item.name + " at x=" + item.transform.position.x.ToString("0") + " z=" + item.transform.position.z.ToString("0"));
			}
		}
	}

	/// <summary>Mission time and the game box's position, when a mission runs.</summary>
	static string Stamp() {
		if (LevelController.Instance == null || GameBoxMovement.Instance == null) {
			return "  ";
		}
		return string.Format("  [t={0,5:0.0}s z={1,4:0}] ", LevelController.Instance.GetMissionStatistic().MissionElapsedTime,
			GameBoxMovement.Instance.transform.position.z);
	}

	/// <summary>Marks every line written through it (the game's Debug output).</summary>
	class PrefixWriter : System.IO.TextWriter {
		readonly System.IO.TextWriter inner;
		readonly string prefix;
		public PrefixWriter(System.IO.TextWriter inner, string prefix) { this.inner = inner; this.prefix = prefix; }
		public override System.Text.Encoding Encoding => inner.Encoding;
		public override void WriteLine(string value) { inner.WriteLine(prefix + value); }
		public override void Write(char value) { inner.Write(value); }
	}
}
