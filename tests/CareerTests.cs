/*
 * Checks the career record. A save and restart keep its counters, difficulty and rank, and the
 * top-pilot panel shows its callsign and creation date. Promotion follows the total score of
 * completed missions and grants cells, and difficulty scales each mission's score. A new game
 * wipes progress, inventory and rank but leaves settings and achievements. Each test starts from
 * Kit.Fresh and uses Kit.Restart to see what a reload keeps.
 */
using System;
using UnityEngine;
using Xunit;

public class CareerTests
{
	static Career Career => CareerRepository.Instance.GetCareer();

	[Fact]
	public void Career_IsSavedAndLoadedWhole_AndTheTopPilotPanelShowsItsCallsignAndDate()
	{
		Kit.Fresh();
		GameController.NewGame();
		Career c = Career;
		c.DifficultyLevel = Career.Difficulty.Hard;
		c.PilotRank = Career.Rank.Lieutenant;
		c.TargetsBombed = 1; c.TargetsDisabled = 2; c.TargetsGunned = 3; c.ItemsCollected = 4;
		c.TargetsBlastWithOneShot = 5; c.MissionsInARollWithoutDeath = 6; c.MissionsInARollWithoutCollision = 7;
		c.FailedAnyMission = true;
		GameController.SaveGameData();

		// Every field asserted after the restart has passed through SaveGameData and the reload.
		Kit.Restart();
		c = Career;
		Assert.Equal(DateTime.Today, c.CreationDate);
		Assert.Equal(Career.Difficulty.Hard, c.DifficultyLevel);
		Assert.Equal("Lieutenant", c.GetRankName());
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, new[] { c.TargetsBombed, c.TargetsDisabled, c.TargetsGunned, c.ItemsCollected,
			c.TargetsBlastWithOneShot, c.MissionsInARollWithoutDeath, c.MissionsInARollWithoutCollision });
		Assert.True(c.FailedAnyMission);

		TopPilotDataController top = null;
		// The callsign reads Rookie, a value never set in this test, and the date is formatted
		// day/month/year.
		Engine.Build(() => {
			top = Kit.Add<TopPilotDataController>("Top Pilot");
			top.callsign = Levels.Label(top.gameObject, "Callsign");
			top.careerDate = Levels.Label(top.gameObject, "Date");
		});
		Engine.Step();
		Assert.Equal("Rookie", top.callsign.text);
		Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy"), top.careerDate.text);
	}

	[Fact]
	public void Promotion_FollowsTheCompletedMissionsScore_AndAwardsTheNewRanksCells()
	{
		Kit.Fresh();
		GameController.NewGame();
		InventoryManager inventory = InventoryManager.Instance;
		Career.Rank promoted = Career.Rank.Cadet;
		// The listener keeps the rank sent with Pilot Promoted, so the broadcast is checked as
		// well as the stored rank.
		Messenger<Career.Rank>.AddListener("Pilot Promoted", r => promoted = r);

		Kit.Played(CampaignAndMissionRepository.CP01_M01, true, 19, 19);   // 1900 x 1.5 (Medium) = 2850
		Kit.Played(CampaignAndMissionRepository.CP01_M03, false, 50, 50);  // not complete: not counted
		// 2850 does not promote and 3000 does, so the threshold lies above 2850 and at most 3000.
		Assert.False(Career.CheckForPromotion());
		Assert.Equal(Career.Rank.Cadet, Career.PilotRank);

		Kit.Played(CampaignAndMissionRepository.CP01_M02, true, 1, 1);     // + 150 = 3000
		Assert.True(Career.CheckForPromotion());
		Assert.Equal(Career.Rank.SecondLieutenant, Career.PilotRank);
		Assert.Equal(Career.Rank.SecondLieutenant, promoted);
		Assert.Equal("Second Lieutenant", Career.GetRankName());
		// Each count is written as a sum; with 5 science cells at a new game, the promotion adds
		// 10 science cells.
		Assert.Equal(10 + 15, inventory.EnergyCells);
		Assert.Equal(5 + 10, inventory.ScienceCells);
		// A second check at the same score promotes no further.
		Assert.False(Career.CheckForPromotion());

		// No SaveGameData call is made in this test, yet both cell counts survive the restart.
		Kit.Restart();
		Assert.Equal(25, InventoryManager.Instance.EnergyCells);
		Assert.Equal(15, InventoryManager.Instance.ScienceCells);
	}

	[Fact]
	public void Score_FollowsTheDifficulty()
	{
		Kit.Fresh();
		// One kill of one spawn with 105 as the run's base: Medium gives 105 x 1.5 = 157.5, shown
		// as 157, and Hard gives 105 x 2 = 210.
		MissionStatistic ms = Kit.Played(CampaignAndMissionRepository.CP01_M01, true, 1, 1, 105);
		Assert.Equal(157, ms.GetScore());
		Career.DifficultyLevel = Career.Difficulty.Hard;
		Assert.Equal(210, ms.GetScore());
		// The career total follows the difficulty change at once, with no replay.
		Assert.Equal(210, Career.GetCompletedMissionsTotalScore());
	}

	[Fact]
	public void NewGame_ErasesProgressAndInventory_ButKeepsSettingsAndAchievements()
	{
		Kit.Fresh();
		GameController.NewGame();
		// Sets one piece of each kind of state (progress, a medal, a setting, an achievement, an
		// upgrade and the rank), then saves it all before the second NewGame.
		Kit.Played(CampaignAndMissionRepository.CP01_M06, true);
		MedalRepository.Instance.GetMedal(MedalRepository.MEDAL_RISING_STAR).CheckIfWonMedal();
		Settings.Instance.MusicVolume = 0.2f;
		AchievementManager.Instance.GetAchievement("Perfect Shootout").CurrentStepCount = 1;
		InventoryManager.Instance.UpgradeEquipment(InventoryManager.Instance.GetEquipment(DroneSpawnController.DroneClass.Fighter, DroneConfigController.LASER_CANNON));
		Career.PilotRank = Career.Rank.Lieutenant;
		GameController.SaveGameData();

		GameController.NewGame();
		// NewGame resets the science cells to 5 at once. The restart then shows the reset rank,
		// statistics, medal and upgrade persisted, while the volume and achievement outlived it.
		Assert.Equal(5, InventoryManager.Instance.ScienceCells);
		Kit.Restart();
		Assert.Equal(Career.Rank.Cadet, Career.PilotRank);
		Assert.Empty(CampaignAndMissionRepository.Instance.GetMissionStatistics());
		Assert.Equal(Medal.Status.Incomplete, MedalRepository.Instance.GetMedal(MedalRepository.MEDAL_RISING_STAR).CurrentStatus);
		// The laser cannon is back at level 1 after its upgrade, so equipment levels are erased
		// with the inventory.
		Assert.Equal(1, InventoryManager.Instance.GetEquipment(DroneSpawnController.DroneClass.Fighter, DroneConfigController.LASER_CANNON).currentUpgradeLevel);
		Assert.Equal(5, InventoryManager.Instance.ScienceCells);
		Assert.Equal(0.2f, Settings.Instance.MusicVolume);
		Assert.Equal(Achievement.Status.Unlocked, AchievementManager.Instance.GetAchievement("Perfect Shootout").CurrentStatus);
	}
}
