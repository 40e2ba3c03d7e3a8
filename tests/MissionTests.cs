/*
 * Shared helpers for in-mission tests, and the tests that use them. MissionLevel loads the first
 * mission, accepts the loadout and waits for the launched drone. Tests then build triggers, enemy
 * prefabs and time keepers into the running level and steer it through Engine frames, Input axes
 * and Messenger listeners. Watch turns a set of conditions into the mission times at which each
 * first held, so the tests can check firing order and timing. The tests cover a full mission from
 * loadout to summary, drone losses down to failure, pause, flight limits and special fire, and
 * time keeper event ordering.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's "Basic Shootout" level, played as the game does: loaded, loadout accepted, drone launched.
/// The other in-mission tests build their objects into this level.
/// </summary>
static class MissionLevel
{
	public static void Load()
	{
		TestWorld.Fresh();
		Levels.Register();
		Engine.LoadLevel(CampaignAndMissionRepository.CP01_M01);
		// One step so the freshly loaded level's objects exist before the callers use them.
		Engine.Step();
	}

	/// <summary>Loads the level, accepts the loadout (after `config` edits it) and waits for the drone.</summary>
	public static GameObject Start(Action<PowerUpAction> config = null)
	{
		Load();
		Accept();
		// Runs after Accept but before the drone appears, so its edits reach the drone that
		// launches.
		config?.Invoke(DroneSpawnController.Instance.droneConfig);
		Assert.True(Engine.RunUntil(() => Drone != null, 2f));
		Engine.Step();
		return Drone;
	}

	public static void Accept() => DroneConfigController.Instance.gameObject.SendMessage("OnClickAccept");

	public static GameObject Drone => LevelController.Instance.GetDrone();
	public static MissionStatistic Stat => LevelController.Instance.GetMissionStatistic();

	/// <summary>Waits out the spawn blink (the drone's collider is off for 2 s) and halts the game box.</summary>
	public static GameObject Settle()
	{
		// Waits up to 3 s and does not assert. If the collider never turns on, the caller
		// continues anyway.
		Engine.RunUntil(() => Drone.GetComponent<Collider>().enabled, 3f);
		// Stops the game box so the drone's position stays put for the placed objects that follow.
		GameBoxMovement.Instance.Stop();
		return Drone;
	}

	/// <summary>A live scene object built as the level's objects are (Awake after the fields are set).</summary>
	public static GameObject Place(string name, Vector3 position, string tag = null, Action<GameObject> setup = null)
	{
		GameObject go = null;
		Engine.Build(() => {
			go = new GameObject(name);
			if (tag != null) go.tag = tag;
			go.transform.position = position;
			setup?.Invoke(go);
		});
		return go;
	}

	public static BoxCollider Trigger(GameObject go, float size)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.isTrigger = true;
		// The box is a cube with edges of the given size in local units.
		c.size = new Vector3(size, size, size);
		return c;
	}

	/// <summary>Flies the drone into a rock ("Terrain"), which destroys it whatever its hit points.</summary>
	public static void Crash()
	{
		GameObject rock = Place("Rock", Drone.transform.position, "Terrain", go => Trigger(go, 2f));
		Engine.Step();
		// The rock is removed one step after the hit, so it is gone before a later drone is
		// launched.
		UnityEngine.Object.Destroy(rock);
		Engine.Step();
	}

	/// <summary>An enemy structure prefab: tagged "Enemy", a trigger box, reports its spawn and kill.</summary>
	public static GameObject EnemyPrefab(string name, int hitPoints, Action<GameObject> setup = null)
	{
		// Returns a template built by Engine.Prefab, not a live object. Spawn nodes create the
		// actual enemies from it.
		return Engine.Prefab(() => {
			GameObject go = new GameObject(name);
			go.tag = "Enemy";
			Trigger(go, 2f);
			GenericEnemyStructure e = go.AddComponent<GenericEnemyStructure>();
			e.mobName = name;
			e.currentHitPoint = hitPoints;
			e.scoreValue = 10;
			setup?.Invoke(go);
			return go;
		});
	}

	/// <summary>A time keeper with every event list present (as Unity deserializes them), none filled.</summary>
	public static T Keeper<T>(GameObject go) where T : TimeKeeperController
	{
		T k = go.AddComponent<T>();
		// Empty lists rather than null, so a keeper that walks all seven lists finds nothing to
		// fire in the ones a test leaves unfilled.
		k.uiEventsList = new List<TimedUIEvent>();
		k.commEventsList = new List<TimedCommEvent>();
		k.spawnEventsList = new List<TimedSpawnEvent>();
		k.powerUpEventsList = new List<TimedPowerUpEvent>();
		k.missionEndEventsList = new List<TimedMissionEndEvent>();
		k.missionSpeedEventsList = new List<TimedMissionSpeedEvent>();
		k.scriptEventsList = new List<TimedScriptEvent>();
		return k;
	}

	/// <summary>Runs frames and notes the mission time at which each condition first held; stops when all did.</summary>
	public static Dictionary<string, float> Watch(float maxSeconds, params (string name, Func<bool> happened)[] events)
	{
		Dictionary<string, float> at = new Dictionary<string, float>();
		float start = Time.time;
		Engine.RunUntil(() => {
			// A name is recorded only once, at its first true check. A condition that never holds
			// within maxSeconds has no key, which callers test with ContainsKey.
			foreach (var e in events) if (!at.ContainsKey(e.name) && e.happened()) at[e.name] = Time.time - start;
			// Stops as soon as every condition has held.
			return at.Count == events.Length;
		}, maxSeconds);
		return at;
	}

	/// <summary>Collects what a Messenger message carries.</summary>
	public static List<T> Listen<T>(string message)
	{
		List<T> heard = new List<T>();
		// The listener is never removed, so the list keeps collecting for as long as the message
		// is broadcast.
		Messenger<T>.AddListener(message, heard.Add);
		return heard;
	}
}

public class MissionTests
{
	[Fact]
	public void BasicShootout_IsFlownFromTheLoadoutToTheSummary()
	{
		MissionLevel.Load();
		Engine.Run(1.5f);
		// With the loadout screen open, time stays frozen and no drone launches.
		Assert.Equal(0f, Time.timeScale);
		Assert.Null(MissionLevel.Drone);
		MissionLevel.Accept();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Engine.RunUntil(() => MissionLevel.Drone != null, 1.5f));
		Engine.Step();
		HUDController hud = HUDController.Instance;
		// Two reserve drones are shown once the first drone is flying.
		Assert.Equal("2", hud.dronesAvailable.text);
		Assert.Equal("100 %", hud.droneLifePercent.text);
		Assert.Equal("hud_fighter_drone", hud.drone.spriteName);

		var seen = MissionLevel.Watch(60f,
			("comm", () => hud.regularCommBoxController.label.text.StartsWith("Owl: Enemy fighters ahead")),
			("double speed", () => GameBoxMovement.Instance.MovementSpeed == GameBoxMovement.GameSpeed.Double),
			("summary", () => SummaryController.Instance.summaryUI.activeSelf));
		// The level's comm message comes first, then double speed, then the summary.
		Assert.True(seen["comm"] < seen["double speed"] && seen["double speed"] < seen["summary"]);
		Assert.Equal(GameBoxMovement.GameSpeed.Stop, GameBoxMovement.Instance.MovementSpeed);
		MissionStatistic stat = MissionLevel.Stat;
		Assert.Equal(MissionStatistic.Status.Complete, stat.status);
		Assert.Equal(3, stat.GetMobStat("Alien Fighter").spawnCount);
		Assert.Equal(3, stat.GetMobStat("Alien Fighter").killCount);
		Assert.Equal("450", hud.missionScore.text);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("SUCCESS", SummaryController.Instance.title.text);
		// The score is wrapped in NGUI green colour markup.
		Assert.Equal("[009900]450[-]", SummaryController.Instance.score.text);
		Engine.Run(0.5f);
		// Shortly after the summary the HUD is gone.
		Assert.False(HUDPanelsController.Instance.hudDisplayController.gameObject.activeSelf);
	}

	[Fact]
	public void LostDrones_ComeBackWithHalfTheirUpgrades_UntilTheLastLossFailsTheMission()
	{
		GameObject first = MissionLevel.Start();
		MissionLevel.Settle();
		first.GetComponent<FighterWeaponSystem>().UpgradeProjectileCannons(3);
		MissionLevel.Crash();
		// Unity's overloaded bool conversion is false for a destroyed object, so the first drone
		// is gone.
		Assert.False(first);
		Assert.True(MissionLevel.Stat.UsedExtraDrone);
		Assert.True(Engine.RunUntil(() => MissionLevel.Drone != null, 1.5f));
		Engine.Step();
		Assert.Equal("1", HUDController.Instance.dronesAvailable.text);
		// Medium difficulty keeps 50%, rounded up: level 3 comes back as 2; the loadout's level 1 is the floor.
		FighterWeaponSystem second = MissionLevel.Drone.GetComponent<FighterWeaponSystem>();
		Assert.Equal(2, second.GetProjectileCannonsUpgrLvl());
		// The loadout gave the laser no cells, so even after halving it stays at 0.
		Assert.Equal(0, second.GetLaserCannonsUpgrLvl());
		// Blinking after the launch: no collisions for 2 s.
		Assert.False(MissionLevel.Drone.GetComponent<Collider>().enabled);

		MissionLevel.Settle();
		MissionLevel.Crash();
		Assert.True(Engine.RunUntil(() => MissionLevel.Drone != null, 1.5f));
		Assert.Equal("0", HUDController.Instance.dronesAvailable.text);
		MissionLevel.Settle();
		MissionLevel.Crash();
		Engine.Run(1.5f);
		// After the third loss no drone is left to launch.
		Assert.Null(MissionLevel.Drone);
		// The summary does not appear at once. It shows within a further second.
		Assert.False(SummaryController.Instance.summaryUI.activeSelf);
		Assert.True(Engine.RunUntil(() => SummaryController.Instance.summaryUI.activeSelf, 1f));
		Assert.Equal(MissionStatistic.Status.Incomplete, MissionLevel.Stat.status);
		Assert.Equal("FAILURE", SummaryController.Instance.title.text);
		Assert.True(CareerRepository.Instance.GetCareer().FailedAnyMission);
	}

	[Fact]
	public void Pause_StopsTheMissionClockAndTheGameBox_ButNotOverTheLoadout()
	{
		MissionLevel.Load();
		HUDPanelsController panels = HUDPanelsController.Instance;
		// The loadout already paused the game: the pause button must not toggle it back on.
		panels.OnClickPauseGame();
		Assert.Equal(0f, Time.timeScale);
		Assert.False(panels.settingsDisplayController.gameObject.activeSelf);
		MissionLevel.Accept();
		Assert.Equal(1f, Time.timeScale);
		Engine.Run(0.5f);

		panels.OnClickPauseGame();
		Assert.True(panels.settingsDisplayController.gameObject.activeSelf);
		// The state is recorded at the moment of pausing, to be compared after 2 s of frames.
		float elapsed = MissionLevel.Stat.MissionElapsedTime, z = GameBoxMovement.Instance.transform.position.z;
		Engine.Run(2f);
		Assert.Equal(elapsed, MissionLevel.Stat.MissionElapsedTime);
		Assert.Equal(z, GameBoxMovement.Instance.transform.position.z);
		// The drone had not launched before the pause, and no launch happens while paused.
		Assert.Null(MissionLevel.Drone);

		panels.OnClickResumeGame();
		Engine.Run(1f);
		// One second of frames after resuming advances the clock by about that second. The 0.1 s
		// margin covers frame steps.
		Assert.InRange(MissionLevel.Stat.MissionElapsedTime, elapsed + 0.9f, elapsed + 1.1f);
		Assert.True(GameBoxMovement.Instance.transform.position.z > z);
		Assert.NotNull(MissionLevel.Drone);

		// Resumed before the HUD has slid out, the HUD stays.
		panels.OnClickPauseGame();
		panels.OnClickResumeGame();
		Engine.Run(0.5f);
		Assert.True(panels.hudDisplayController.gameObject.activeSelf);
	}

	[Fact]
	public void Drone_FliesWithTheAxesInsideTheLimits_AndKeyOneFiresTheFirstSpecialButton()
	{
		// One nova cell gives the drone a special button for key 1 to fire.
		GameObject drone = MissionLevel.Start(config => config.novaCannon = 1);
		MissionLevel.Settle();
		BoundariesController limits = BoundariesController.Instance;
		float x = drone.transform.position.x;
		Input.SetAxis("Horizontal", 1f);
		Engine.Run(0.5f);
		Assert.True(drone.transform.position.x > x + 2f);
		Engine.Run(10f);
		Assert.True(limits.IsWithinHorizontalLimits(drone.transform.position));
		// The drone is inside the horizontal limits, but 2 units further right is not, so it sits
		// at the edge.
		Assert.False(limits.IsWithinHorizontalLimits(drone.transform.position + new Vector3(2f, 0f, 0f)));
		Input.SetAxis("Horizontal", 0f);
		Input.SetAxis("Vertical", -1f);
		Engine.Run(10f);
		Assert.True(limits.IsWithinVerticalLimits(drone.transform.position));
		// The vertical limit is on the z axis: 2 units further back is outside.
		Assert.False(limits.IsWithinVerticalLimits(drone.transform.position - new Vector3(0f, 0f, 2f)));
		LevelController.Instance.PlayerControlsEnabled = false;
		Input.SetAxis("Vertical", 1f);
		Vector3 held = drone.transform.position;
		Engine.Run(0.5f);
		// With player controls off, a held axis does not move the drone.
		Assert.Equal(held, drone.transform.position);

		LevelController.Instance.PlayerControlsEnabled = true;
		Input.SetAxis("Vertical", 0f);
		List<int> blasts = MissionLevel.Listen<int>("Nova Blast Fired");
		Input.SetKey(KeyCode.Alpha1, true);
		Engine.Step();
		// The blast message carries 0, the index of the first special button.
		Assert.Equal(new[] { 0 }, blasts);
		Assert.True(MissionLevel.Stat.UsedBlastCannon);
	}

	[Fact]
	public void TimeKeeperNode_StartedByTheProximityTrigger_FiresCommSpeedSpawnPowerUpAndEnd()
	{
		GameObject drone = MissionLevel.Start();
		GameObject enemy = MissionLevel.EnemyPrefab("Sentry", 5);
		SpawnNodeController wave = null;
		MissionLevel.Place("Wave Node", new Vector3(0f, 0f, 500f), null, go => {
			wave = go.AddComponent<SpawnNodeController>();
			// The node is not a trigger, so the wave spawns only when the time keeper's spawn
			// event calls it.
			wave.isTrigger = false;
			wave.spawnAction = new SpawnAction { spawnPrefab = enemy, spawnNumber = 2, spawnRate = 0.1f, movementSolution = MovementSolution.GoKit };
		});
		Vector3 trigger = BoundariesController.Instance.proximityTrigger.position;
		TimeKeeperNodeController keeper = null;
		// Placed 15 units past the proximity trigger, so the keeper only starts after the game box
		// has carried the trigger onto it.
		MissionLevel.Place("Time Node", trigger + new Vector3(0f, 0f, 15f), null, go => {
			MissionLevel.Trigger(go, 1f);
			keeper = MissionLevel.Keeper<TimeKeeperNodeController>(go);
			// The events are added out of time order. The checks below show they still fire by
			// their fireAt values.
			keeper.missionEndEventsList.Add(new TimedMissionEndEvent { fireAt = 4f, missionEndAction = new MissionEndAction() });
			keeper.powerUpEventsList.Add(new TimedPowerUpEvent { fireAt = 3f, powerUpAction = new PowerUpAction { laserCannon = 1 } });
			keeper.spawnEventsList.Add(new TimedSpawnEvent { fireAt = 2f, spawnNodeController = wave, spawnAction = wave.spawnAction });
			keeper.missionSpeedEventsList.Add(new TimedMissionSpeedEvent { fireAt = 1f,
				missionSpeedAction = new MissionSpeedAction { speedToApply = GameBoxMovement.GameSpeed.Half } });
			keeper.commEventsList.Add(new TimedCommEvent { fireAt = 0f, commAction = new CommAction { isTimed = true,
				portraitName = "portrait_owl", commMessages = { new CommMessage { Message = "Owl: Sentries ahead." } } } });
		});
		Engine.Run(0.5f);
		// Half a second in, the trigger has not reached the node, so the keeper is not running
		// yet.
		Assert.False(keeper.IsRunning);

		var at = MissionLevel.Watch(10f,
			("comm", () => HUDController.Instance.timedCommBoxController.label.text == "Owl: Sentries ahead."),
			("speed", () => GameBoxMovement.Instance.MovementSpeed == GameBoxMovement.GameSpeed.Half),
			("spawn", () => MissionLevel.Stat.GetMobStat("Sentry")?.spawnCount == 2),
			("power-up", () => drone.GetComponent<FighterWeaponSystem>().GetLaserCannonsUpgrLvl() == 1),
			("end", () => SummaryController.Instance.summaryUI.activeSelf));
		Assert.Equal(5, at.Count);
		Assert.True(at["comm"] < at["speed"] && at["speed"] < at["spawn"] && at["spawn"] < at["power-up"] && at["power-up"] < at["end"]);
		// The end event is set 4 s after the comm event at 0. The range allows for frame timing.
		Assert.InRange(at["end"] - at["comm"], 3.5f, 5f);
		Assert.Equal("portrait_owl", HUDController.Instance.timedCommBoxController.portraitSprite.spriteName);
		Assert.Equal(MissionStatistic.Status.Complete, MissionLevel.Stat.status);
		Engine.Step();
		// The keeper destroys itself once the mission has ended.
		Assert.False(keeper);
	}

	[Fact]
	public void TimeKeeper_SkipsWhatIsBeforeItsStart_AndFiresTheRestInTimeOrderAcrossItsLists()
	{
		MissionLevel.Start();
		GameBoxMovement box = GameBoxMovement.Instance;
		MissionSpeedAction Speed(GameBoxMovement.GameSpeed s) => new MissionSpeedAction { speedToApply = s };
		MissionLevel.Place("Time Keeper", Vector3.zero, null, go => {
			TimeKeeperController keeper = MissionLevel.Keeper<TimeKeeperController>(go);
			// With a start at 10 s, the event at 5 s falls before the start and is skipped. The
			// events at 11, 12 and 13 s fire 1, 2 and 3 s into the run, which the ranges below
			// check.
			keeper.startAt = 10f;
			keeper.missionSpeedEventsList.Add(new TimedMissionSpeedEvent { fireAt = 13f, missionSpeedAction = Speed(GameBoxMovement.GameSpeed.Triple) });
			keeper.missionSpeedEventsList.Add(new TimedMissionSpeedEvent { fireAt = 5f, missionSpeedAction = Speed(GameBoxMovement.GameSpeed.Stop) });
			keeper.missionSpeedEventsList.Add(new TimedMissionSpeedEvent { fireAt = 11f, missionSpeedAction = Speed(GameBoxMovement.GameSpeed.Quarter) });
			keeper.commEventsList.Add(new TimedCommEvent { fireAt = 12f, commAction = new CommAction { commMessages = { new CommMessage { Message = "Twelve" } } } });
		});
		var at = MissionLevel.Watch(5f,
			("stop", () => box.MovementSpeed == GameBoxMovement.GameSpeed.Stop),
			("quarter", () => box.MovementSpeed == GameBoxMovement.GameSpeed.Quarter),
			("comm", () => HUDController.Instance.regularCommBoxController.label.text == "Twelve"),
			("triple", () => box.MovementSpeed == GameBoxMovement.GameSpeed.Triple));
		// The skipped Stop event never happened, so Watch recorded no time for it.
		Assert.False(at.ContainsKey("stop"));
		Assert.InRange(at["quarter"], 0.9f, 1.2f);
		Assert.InRange(at["comm"], 1.9f, 2.2f);
		Assert.InRange(at["triple"], 2.9f, 3.2f);
	}
}
