/*
 * Tests of the mission objectives: collecting cells, destroying mobs and escorting an NPC ship,
 * each shown as bars on the HUD and judged when the finish is reached. Objective<T> swaps a new
 * objective into the running LevelController, BarPrefab supplies the bar each objective
 * instantiates, Bars reads those bars back, and Finish places an end node that fires at once.
 * Tests flip HasReachedFinish by hand to check IsMissionComplete before the real end.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ObjectiveTests
{
	/// <summary>
	/// The level's objective replaced by T (LevelController takes its objective from its own object in Awake, and the
	/// host's level has the basic one there).
	/// </summary>
	static T Objective<T>(System.Action<T> setup) where T : MissionObjectivesController
	{
		T objective = null;
		MissionLevel.Place("Objective", Vector3.zero, null, go => {
			objective = go.AddComponent<T>();
			setup(objective);
		});
		// Awake has already run, so the private field is overwritten by reflection; the following
		// frame lets the new objective start and build its HUD bar.
		typeof(LevelController).GetField("missionObjectives", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LevelController.Instance, objective);
		Engine.Step();
		return objective;
	}

	/// <summary>
	/// A bar prefab with the four parts MissionObjectiveHUD needs, each on its own child object.
	/// </summary>
	static GameObject BarPrefab() => Engine.Prefab(() => {
		GameObject go = new GameObject("Objective Bar");
		T Part<T>(string name) where T : Component
		{
			GameObject p = new GameObject(name);
			p.transform.parent = go.transform;
			return p.AddComponent<T>();
		}
		MissionObjectiveHUD bar = go.AddComponent<MissionObjectiveHUD>();
		bar.progressBar = Part<UISlider>("Progress");
		bar.progresBarSprite = Part<UIFilledSprite>("Fill");
		bar.countLabel = Part<UILabel>("Count");
		bar.objectiveSprite = Part<UISprite>("Icon");
		return go;
	});

	static MissionObjectiveHUD[] Bars() => HUDController.Instance.missionObjectivePod.GetComponentsInChildren<MissionObjectiveHUD>();

	/// <summary>
	/// An end node on the proximity trigger, so the mission end fires on the next frame.
	/// </summary>
	static void Finish() => MissionLevel.Place("End Node", BoundariesController.Instance.proximityTrigger.position, null, go => {
		MissionLevel.Trigger(go, 1f);
		go.AddComponent<EndNodeController>().missionEndAction = new MissionEndAction();
	});

	[Fact]
	public void CollectObjective_CountsCellsOnItsHudBar_AndTheMissionSucceedsOnlyWithEnoughAtTheFinish()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		CollectObjective objective = Objective<CollectObjective>(o => {
			o.missionObjectiveHUDPrefab = BarPrefab();
			o.minimumMissionItems = 2;
		});
		MissionObjectiveHUD bar = Assert.Single(Bars());
		// Counts are zero-padded to two digits: nothing of 2 shows "00 / 02".
		Assert.Equal("00 / 02", bar.countLabel.text);
		Assert.Equal("mo_energy_cell", bar.objectiveSprite.spriteName);
		// The first available drop stands for an energy cell; each Collect drops a copy on the
		// drone and gives two frames for the pickup to count.
		GameObject cell = DropManager.Instance.availableDrops[0].drop.gameObject;
		void Collect()
		{
			Object.Instantiate(cell, drone.transform.position, Quaternion.identity);
			Engine.Step();
			Engine.Step();
		}
		Collect();
		Assert.Equal("01 / 02", bar.countLabel.text);
		// One of two cells fills half the slider.
		Assert.Equal(0.5f, bar.progressBar.sliderValue);
		// Reaching the finish with too few cells is not complete; the flag is reset so the end is
		// not reached early.
		LevelController.Instance.HasReachedFinish = true;
		Assert.False(objective.IsMissionComplete());
		LevelController.Instance.HasReachedFinish = false;
		Collect();
		Collect();
		// A third cell keeps the label at "02 / 02", and without the finish the objective is still
		// not complete.
		Assert.Equal("02 / 02", bar.countLabel.text);
		Assert.False(objective.IsMissionComplete());

		Finish();
		Engine.Step();
		Assert.Equal(MissionStatistic.Status.Complete, MissionLevel.Stat.status);
	}

	[Fact]
	public void DestructionObjective_BarsCountEachMobsKills_AndAllMustBeMetAtTheFinish_EvenAMobThatNeverCame()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		GameObject drifter = MissionLevel.EnemyPrefab("Drifter", 1), raider = MissionLevel.EnemyPrefab("Raider", 1), bulwark = MissionLevel.EnemyPrefab("Bulwark", 1);
		ModDestructionObjective objective = Objective<ModDestructionObjective>(o => {
			o.missionObjectiveHUDPrefab = BarPrefab();
			o.killObjectives.Add(new KillObjective { mob = drifter.GetComponent<Destructible>(), minimumKillCount = 2, mobSprite = "mo_drifter" });
			o.killObjectives.Add(new KillObjective { mob = raider.GetComponent<Destructible>(), minimumKillCount = 1, mobSprite = "mo_raider" });
			o.killObjectives.Add(new KillObjective { mob = bulwark.GetComponent<Destructible>(), minimumKillCount = 1, mobSprite = "mo_bulwark" });
		});
		MissionObjectiveHUD[] bars = Bars();
		// Bars stack 40 units apart downwards, in the order the kill objectives were added.
		Assert.Equal(new[] { 0f, -40f, -80f }, bars.Select(b => b.transform.localPosition.y));
		Assert.Equal("mo_raider", bars[1].objectiveSprite.spriteName);
		GameObject Spawn(GameObject prefab, float x) =>
			(GameObject)Object.Instantiate(prefab, drone.transform.position + new Vector3(x, 0f, 10f), Quaternion.identity);
		// Three drifters are killed though two are needed; the first bar stops at "02 / 02".
		GameObject[] ships = { Spawn(drifter, 8f), Spawn(drifter, 12f), Spawn(drifter, 16f) };
		Engine.Step();
		foreach (GameObject ship in ships) {
			EnemyTests.Hit(ship, 1);
		}
		Assert.Equal("02 / 02", bars[0].countLabel.text);
		Assert.Equal("00 / 01", bars[1].countLabel.text);
		LevelController.Instance.HasReachedFinish = true;
		// The raider and bulwark have not spawned yet, but their objectives still block completion
		// at the finish.
		Assert.False(objective.IsMissionComplete());
		GameObject late = Spawn(raider, -10f), last = Spawn(bulwark, -14f);
		Engine.Step();
		Assert.False(objective.IsMissionComplete());
		EnemyTests.Hit(late, 1);
		Assert.Equal("01 / 01", bars[1].countLabel.text);
		EnemyTests.Hit(last, 1);
		// Only when the last of the three kill counts is met does the mission count as complete.
		Assert.True(objective.IsMissionComplete());
	}

	[Fact]
	public void EscortObjective_LosingTheEscortedShip_EndsTheMissionAsAFailure()
	{
		GameObject drone = MissionLevel.Start();
		MissionLevel.Settle();
		NpcShip freighter = null;
		MissionLevel.Place("Freighter", drone.transform.position + new Vector3(15f, 0f, 10f), "NPC", go => {
			MissionLevel.Trigger(go, 3f);
			freighter = go.AddComponent<NpcShip>();
			freighter.mobName = "Freighter";
			freighter.currentHitPoint = 40;
			freighter.endMissionIfDestroyed = true;
		});
		Objective<ShipEscortObjective>(o => o.shipToScort = freighter);
		GameObject shot = WeaponTests.Shot<Ammo>("DMG-ENEMY", 10, "EnemyAmmo");
		void Hit()
		{
			((GameObject)Object.Instantiate(shot, freighter.transform.position, Quaternion.identity)).GetComponent<Ammo>().Fly(0f);
			Engine.Step();
		}
		Hit();
		// One 10-damage shot on a 40 hit point ship leaves 30 of 40, reported as 75.
		Assert.Equal(75f, MissionLevel.Stat.NpcShipHullIntegrity);
		for (int i = 0; i < 3; i++) Hit();
		// Four shots take all 40 points, so the freighter is destroyed and compares false.
		Assert.False(freighter);
		// Even at the finish, a lost escort is a failure.
		LevelController.Instance.HasReachedFinish = true;
		// The summary must appear between 3.9 and 4.1 seconds after the loss, with the mission
		// incomplete despite the finish flag.
		Engine.Run(3.9f);
		Assert.False(SummaryController.Instance.summaryUI.activeSelf);
		Engine.Run(0.2f);
		Assert.True(SummaryController.Instance.summaryUI.activeSelf);
		Assert.Equal(MissionStatistic.Status.Incomplete, MissionLevel.Stat.status);
	}
}
