/*
 * Exercises the campaign and mission catalogue: its fixed order, and unlocking each mission by
 * completing the one before. It also covers per-mission best-run statistics that survive a save
 * and restart, and the wing count taken from a run's share of the maximum score. Finally it checks
 * the mission data screen that shows these for a chosen mission. MissionDataScreen registers that
 * screen's level and row prefab, Open reaches it through a navigation button that carries the
 * mission name, and Rows reads one child label from each row the screen built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CatalogueTests
{
	static CampaignAndMissionRepository Repo => CampaignAndMissionRepository.Instance;
	const string First = CampaignAndMissionRepository.CP01_M01, Second = CampaignAndMissionRepository.CP01_M02;

	[Fact]
	public void Catalogue_ListsCampaignsAndMissionsInOrder_AndUnlocksEachMissionWhenTheOneBeforeIsComplete()
	{
		Kit.Fresh();
		// Four campaigns hold 16 missions numbered 1 to 16, and only the first mission starts
		// unlocked.
		Assert.Equal(new[] { "Awakening", "Knowledge is Power", "Warmachine", "Oblivion (New World)" }, Repo.GetCampaigns().Select(c => c.Name));
		List<Mission> missions = Repo.GetMissions();
		Assert.Equal(Enumerable.Range(1, 16), missions.Select(m => m.Order));
		Assert.Equal(new[] { "Deep Scan", "Tail", "Crash Site", "Runaway" }, Repo.GetMissions("Knowledge is Power").Select(m => m.Name));
		Assert.False(missions[0].Locked);
		Assert.All(missions.Skip(1), m => Assert.True(m.Locked));

		// An incomplete run of the first mission leaves the second locked; a complete one unlocks
		// the second but not the third.
		Kit.Played(First, false);
		Assert.True(Repo.GetMission(Second).Locked);
		Kit.Played(First, true);
		Assert.False(Repo.GetMission(Second).Locked);
		Assert.True(Repo.GetMission(CampaignAndMissionRepository.CP01_M03).Locked);
		// After the last mission of the first campaign comes the first of the second campaign, and
		// CP04_M03 has no next mission.
		Assert.Equal("Deep Scan", Repo.GetNextMission(CampaignAndMissionRepository.CP01_M06).Name);
		Assert.Null(Repo.GetNextMission(CampaignAndMissionRepository.CP04_M03));
		GameController.SaveGameData();

		// A free restart keeps only the first campaign's six missions, so its last has no next
		// mission, while the saved unlock of the second still holds.
		Kit.Restart(isFree: true);
		Assert.Single(Repo.GetCampaigns());
		Assert.Equal(6, Repo.GetMissions().Count);
		Assert.Null(Repo.GetNextMission(CampaignAndMissionRepository.CP01_M06));
		Assert.False(Repo.GetMission(Second).Locked);
	}

	[Fact]
	public void MissionStatistic_SurvivesARestartWithItsScoreStatusDateAndKillList()
	{
		Kit.Fresh();
		// 2 kills of 3 fighter spawns at 100 each plus one 10-point asteroid give (200 + 10) x 1.5
		// = 315.
		MissionStatistic ms = Kit.Played(First, true, 2, 3);
		ms.AddSpawn("Asteroid", 10, Destructible.MobType.Asteroid);
		ms.AddKill("Asteroid", 10, Destructible.MobType.Asteroid);
		Assert.Equal(315, ms.GetScore());
		GameController.SaveGameData();

		Kit.Restart();
		MissionStatistic loaded = Repo.GetMissionStatistic(First);
		Assert.Equal(MissionStatistic.Status.Complete, loaded.status);
		Assert.Equal(315, loaded.GetScore());
		Assert.Equal(DateTime.Today, loaded.LastPlayedDate);
		MobStat fighter = loaded.GetMobStat("Alien Fighter"), asteroid = loaded.GetMobStat("Asteroid");
		Assert.Equal((3, 2, 100), (fighter.spawnCount, fighter.killCount, fighter.baseScoreValue));
		Assert.Equal((1, 1, 10), (asteroid.spawnCount, asteroid.killCount, asteroid.baseScoreValue));
		Assert.False(Repo.HasStatistic(Second));

		// A better run with fewer kinds of mob leaves none of the saved rows behind.
		Kit.Played(First, true, 4, 4);
		// Saved and reloaded, the stored kill table is exactly the one from the last best run.
		GameController.SaveGameData();
		Kit.Restart();
		Assert.Equal(new[] { "Alien Fighter" }, Repo.GetMissionStatistic(First).MobTable.Keys);
	}

	[Fact]
	public void BestRun_ACompleteRunReplacesAnIncompleteOne_ElseOnlyWhenItScoresAtLeastAsMuch()
	{
		Kit.Fresh();
		// Traced: a complete 0-kill run replaces an incomplete one despite scoring 0, and 2 kills
		// give 300. 1 kill (150) is not kept, and an incomplete 5-kill run cannot displace a
		// complete one. 3 kills give 450, and a second 450 ties and is stored in its place.
		Kit.Played(First, false, 3, 3);
		Kit.Played(First, true, 0, 3);
		Assert.Equal((MissionStatistic.Status.Complete, 0), (Repo.GetMissionStatistic(First).status, Repo.GetMissionStatistic(First).GetScore()));
		Kit.Played(First, true, 2, 2);
		Kit.Played(First, true, 1, 1);
		Assert.Equal(300, Repo.GetMissionStatistic(First).GetScore());
		Kit.Played(First, false, 5, 5);
		Assert.Equal(300, Repo.GetMissionStatistic(First).GetScore());
		Assert.Equal(MissionStatistic.Status.Complete, Repo.GetMissionStatistic(First).status);
		Kit.Played(First, true, 3, 3);
		Assert.Equal(450, Repo.GetMissionStatistic(First).GetScore());
		MissionStatistic tie = Kit.Played(First, true, 3, 4);
		Assert.Same(tie, Repo.GetMissionStatistic(First));
	}

	[Fact]
	public void Wings_FollowTheShareOfTheMaximumScore_AndNeedACompleteMission()
	{
		Kit.Fresh();
		// Each run has 20 fighter spawns, so 10 kills are 50%, 11 are 55%, 17 are 85% and 18 are
		// 90%. That puts the second wing's bound above 50% and at most 55%, and the third's above
		// 85% and at most 90%. A complete run earns one wing even with no kills, and an incomplete
		// one earns none.
		int Wings(int kills, bool complete) => Kit.Played(First, complete, kills, 20).GetNumberOfWingsWon();
		Assert.Equal(1, Wings(0, true));
		Assert.Equal(1, Wings(10, true));
		Assert.Equal(2, Wings(11, true));
		Assert.Equal(2, Wings(17, true));
		Assert.Equal(3, Wings(18, true));
		Assert.Equal(0, Wings(20, false));
	}

	/// <summary>
	/// Row prefab built by MissionDataScreen and handed to the screen as its detail item prefab.
	/// </summary>
	static GameObject detailItem;

	/// <summary>A mission data screen, and a button on the control room that opens it for a mission.</summary>
	static void MissionDataScreen() {
		detailItem = Engine.Prefab(() => {
			DetailItemController item = Kit.Add<DetailItemController>("Detail Item");
			item.itemTitle = Levels.Label(item.gameObject, "Title");
			item.itemText = Levels.Label(item.gameObject, "Text");
			return item.gameObject;
		});
		// The Mission Data level is built only when navigation loads it, and its builder also
		// places the main game controller.
		Engine.RegisterLevel("Mission Data", () => {
			Levels.PlaceMainGameController();
			MissionDataController screen = Kit.Add<MissionDataController>("Mission Data");
			GameObject root = screen.gameObject;
			screen.missionNameLbl = Levels.Label(root, "Mission Name");
			screen.playButton = Kit.Add<NavigationButton>("Play Button", root);
			screen.backButton = Kit.Add<BackButton>("Back Button", root);
			screen.wingMedal1 = Levels.Sprite(root, "Wing 1");
			screen.wingMedal2 = Levels.Sprite(root, "Wing 2");
			screen.wingMedal3 = Levels.Sprite(root, "Wing 3");
			screen.table = Levels.Obj("Table", root);
			screen.table.AddComponent<UITable>();
			screen.missionDetailItemPrefab = detailItem;
		});
	}

	/// <summary>
	/// Opens the screen the way a player would, through a button whose MISSION_NAME parameter names
	/// the mission; the controller is looked up only after two steps.
	/// </summary>
	static MissionDataController Open(string mission)
	{
		NavigationButton open = null;
		Engine.Build(() => {
			open = Kit.Add<NavigationButton>("Mission Button");
			open.levelToLoad = "Mission Data";
			open.AddParameter("MISSION_NAME", mission);
		});
		Kit.Click(open);
		Engine.Step();
		Engine.Step();
		return Kit.Find<MissionDataController>();
	}

	/// <summary>
	/// Reads the named child label's text from each row in the table, in the order
	/// GetComponentsInChildren returns them.
	/// </summary>
	static string[] Rows(MissionDataController screen, string child) =>
		screen.table.GetComponentsInChildren<DetailItemController>().Select(r => Kit.Text(r.gameObject, child)).ToArray();

	[Fact]
	public void MissionDataScreen_ShowsTheChosenMissionAndItsBestRun_GoesBackWithItsCampaign_OrPlaysIt()
	{
		Kit.Fresh(Levels.GameScreen, setup: MissionDataScreen);
		// 18 of 20 fighters give 1800 x 1.5 = 2700, which is 90% of the maximum, so all three wing
		// sprites show.
		MissionStatistic best = Kit.Played(Second, true, 18, 20);

		MissionDataController screen = Open(Second);
		Assert.Equal(Second, screen.missionNameLbl.text);
		Assert.Equal(new[] { "DESCRIPTION", "STATISTICS", "BEST SCORE" }, Rows(screen, "Title"));
		string[] texts = Rows(screen, "Text");
		Assert.Equal(Repo.GetMission(Second).CompleteDescription, texts[0]);
		Assert.Equal("Date Achieved: " + best.LastPlayedDate.ToString("dd/MM/yyyy") + Environment.NewLine + "Status: Complete", texts[1]);
		Assert.StartsWith("Best Score: 2700" + Environment.NewLine + "Kill List: ", texts[2]);
		Assert.Contains("- Alien Fighter: 18", texts[2]);
		Assert.All(new[] { screen.wingMedal1, screen.wingMedal2, screen.wingMedal3 }, w => Assert.Equal("wing_medal", w.spriteName));

		// Back returns to the game screen and passes on the mission's campaign, Awakening.
		Kit.Click(screen.backButton);
		Engine.Step();
		Assert.Equal(Levels.GameScreen, Application.loadedLevelName);
		Assert.Equal("Awakening", NavigationController.Instance.GetParameter<string>("CAMPAIGN_NAME"));

		screen = Open(First);
		// A mission never played fills its status, best score and kill list with dashes.
		Assert.Equal("Status: - Never Played", Rows(screen, "Text")[1].Split(Environment.NewLine)[1]);
		Assert.Equal("Best Score: - " + Environment.NewLine + "Kill List: - ", Rows(screen, "Text")[2]);
		// Play loads the level named after the mission itself.
		Kit.Click(screen.playButton);
		Engine.Step();
		Assert.Equal(First, Application.loadedLevelName);
	}
}
