/*
 * Tests of the mission summary and achievements: the summary's title, score, medals and
 * achievement table after a mission end, the Next button's medal, promotion and summary pages and
 * where it leads, and the rules for mission and career achievements. Missions are ended either
 * through LevelController or by calling SetSummary directly, and each check waits half a second
 * for the tweens. Flawless builds a mission record that satisfies every mission achievement, so
 * each test can break one rule at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SummaryTests
{
	static SummaryController Summary => SummaryController.Instance;
	/// <summary>
	/// Table labels in order, with trailing spaces trimmed.
	/// </summary>
	static string[] TableTexts => Summary.summaryTable.GetComponentsInChildren<UILabel>().Select(l => l.text.TrimEnd()).ToArray();

	[Fact]
	public void MissionEnd_ShowsTheRunAndItsNewAchievementOnTheSummary_ThenNextGoesToTheNextMission()
	{
		Kit.Fresh(CampaignAndMissionRepository.CP01_M01);
		LevelController level = LevelController.Instance;
		// Three fighters spawned and killed at 100 points each.
		for (int i = 0; i < 3; i++) {
			level.InformEnemySpawn("Alien Fighter", 100, Destructible.MobType.Ship);
			level.InformEnemyKill("Alien Fighter", 100, Destructible.MobType.Ship);
		}
		// A kill with no score: the kill list shows kills before spawns.
		level.InformEnemyKill("Alien Fighter", 0, Destructible.MobType.Ship);
		level.HasReachedFinish = true;
		level.OnLevelEnd();
		Engine.Run(0.5f);

		Assert.True(Summary.summaryUI.activeSelf);
		Assert.Equal(("SUCCESS", CampaignAndMissionRepository.CP01_M01, "[009900]450[-]"), (Summary.title.text, Summary.subtitle.text, Summary.score.text));
		Assert.All(new[] { Summary.wingMedal1, Summary.wingMedal2, Summary.wingMedal3 }, w => Assert.Equal("wing_medal", w.spriteName));
		Achievement perfect = AchievementManager.Instance.GetAchievement("Perfect Shootout");
		// The flawless run unlocks Perfect Shootout, listed before the kill line.
		Assert.Equal(new[] { "ACHIEVEMENTS UNLOCKED", perfect.name, perfect.description, "KILLS", "- Alien Fighter: (4 / 3)" }, TableTexts);
		Assert.True(Summary.outButton.controlRoomBtn.isEnabled);
		// A newly unlocked mission achievement is yellow; the career one in the next test is gray.
		Assert.Equal(Color.yellow, Summary.summaryTable.GetComponentInChildren<SummaryAchievementItem>().achievNameLabel.color);

		// The click goes through, and Next then loads the following mission unpaused.
		Assert.True(Kit.Click(Summary.outButton));
		Engine.Step();
		Assert.Equal(CampaignAndMissionRepository.CP01_M02, Application.loadedLevelName);
		Assert.False(GameController.IsPaused());
	}

	/// <summary>
	/// Fills the summary with a score of 300, no mob or mission achievement lists, the given career
	/// achievements and the Rising Star medal, then lets the tweens run.
	/// </summary>
	static void ShowSummary(bool complete, bool medal, bool promoted, params string[] careerAchievements)
	{
		Summary.SetSummary(complete, complete ? 2 : 0, 300, new List<MobStat>(), new List<string>(), careerAchievements.ToList(),
			medal, MedalRepository.Instance.GetMedal(MedalRepository.MEDAL_RISING_STAR), promoted);
		Engine.Run(0.5f);
	}

	/// <summary>
	/// A page counts as shown only when its tween has reached a scale of exactly one.
	/// </summary>
	static bool Shown(TweenScale group) => group.transform.localScale == Vector3.one;

	[Fact]
	public void SummaryNext_ShowsTheMedalThenThePromotionThenTheSummary_BeforeItLeavesForALockedMissionsControlRoom()
	{
		Kit.Fresh(CampaignAndMissionRepository.CP01_M02);
		CareerRepository.Instance.GetCareer().PilotRank = Career.Rank.SecondLieutenant;
		ShowSummary(true, true, true, AchievementManager.SURVIVOR);
		SummaryNavigationButton next = Summary.outButton;
		Assert.Equal(("rank_second_lieutenant", "Second Lieutenant"), (Summary.newRankBadgeSprite.spriteName, Summary.newRankName.text));
		Assert.EndsWith("You won 15 Energy Cells and 10 Science Cells to customize your Drone.", Summary.newRankDescription.text);
		Assert.Equal(("medal_Risingstar", "Rising Star"), (Summary.wonMedalSprite.spriteName, Summary.wonMedalName.text));
		Assert.Equal(Color.gray, Summary.summaryTable.GetComponentInChildren<SummaryAchievementItem>().achievNameLabel.color);

		// The pages go medal, promotion, summary, one per click; the control room button is
		// enabled only on the summary page, and the third click leaves for the game screen.
		Assert.True(Shown(next.medalDataTween) && !Shown(next.summaryDataTween));
		Assert.False(next.controlRoomBtn.isEnabled);
		Kit.Click(next);
		Engine.Run(0.5f);
		Assert.True(Shown(next.promotionDataTween) && !Shown(next.medalDataTween));
		Kit.Click(next);
		Engine.Run(0.5f);
		Assert.True(Shown(next.summaryDataTween) && !Shown(next.promotionDataTween));
		Assert.True(next.controlRoomBtn.isEnabled);
		Kit.Click(next);
		Engine.Step();
		Assert.Equal(Levels.GameScreen, Application.loadedLevelName);
	}

	[Fact]
	public void SummaryNext_IsDisabledAfterAFailure_AndLeadsToTheCreditsAfterTheLastMission()
	{
		const string last = CampaignAndMissionRepository.CP04_M03;
		Kit.Fresh(CampaignAndMissionRepository.CP01_M02);
		ShowSummary(false, false, false);
		Assert.Equal("FAILURE", Summary.title.text);
		// After a failure Next does not respond, but the control room button does.
		Assert.False(Kit.Click(Summary.outButton));
		Assert.True(Kit.Click(Summary.outButton.controlRoomBtn));
		Engine.Step();
		Assert.Equal(Levels.GameScreen, Application.loadedLevelName);

		// Completing the last mission points Next at the credits instead of a mission.
		Engine.RegisterLevel(last, Levels.BuildMission);
		Engine.LoadLevel(last);
		Engine.Step();
		ShowSummary(true, false, false);
		Kit.Click(Summary.outButton);
		Assert.Equal("Credits Screen", Summary.outButton.levelToLoad);
	}

	/// <summary>
	/// Each threshold is met exactly at its limit: boss time equals the long-shot limit, hull
	/// integrity equals the shield threshold and the science cells equal the sweep count.
	/// </summary>
	static MissionStatistic Flawless()
	{
		MissionStatistic ms = new MissionStatistic(CampaignAndMissionRepository.Instance.GetMission(CampaignAndMissionRepository.CP01_M01));
		ms.AddSpawn("Alien Fighter", 100, Destructible.MobType.Ship);
		ms.AddKill("Alien Fighter", 100, Destructible.MobType.Ship);
		ms.status = MissionStatistic.Status.Complete;
		ms.BossFightElapsedTime = AchievementController.Instance.longShotTimeLimit;
		ms.NpcShipHullIntegrity = AchievementController.Instance.shieldHullIntegrityThreshold;
		ms.ScienceCellsCollected = AchievementController.Instance.scienceSweepCellCount;
		ms.AllDefenseObjectsAlive = true;
		return ms;
	}

	[Fact]
	public void EveryMissionAchievement_UnlocksOnceWhenItsRuleHoldsOnACompleteMission()
	{
		Kit.Fresh();
		AchievementController rules = AchievementController.Instance;
		// Each entry breaks one rule of the named achievement; Long Shot and Old School are each
		// broken in two ways.
		var breaks = new (string name, Action<MissionStatistic> brk)[] {
			("Perfect Shootout", s => s.AddSpawn("Alien Fighter", 100, Destructible.MobType.Ship)),
			("Sneaky", s => s.TookCollisionDamage = true),
			("Training is Over", s => s.status = MissionStatistic.Status.Incomplete),
			("None Shall Pass", s => s.UsedExtraDrone = true),
			("Long Shot", s => s.BossFightElapsedTime = rules.longShotTimeLimit + 1f),
			("Long Shot", s => s.BossFightElapsedTime = 0f),
			("The Shield", s => s.NpcShipHullIntegrity = rules.shieldHullIntegrityThreshold - 1f),
			("Air Superiority", s => s.BossFightElapsedTime = rules.airSuperiorityTimeLimit + 1f),
			("Science Sweep", s => s.ScienceCellsCollected--),
			("Delayed Kill", s => s.BossLaunched = true),
			("Bombs Forbidden", s => s.NpcShipBombed = true),
			("Not a Target", s => s.TookRayGunDamage = true),
			("Old School", s => s.UsedBlastCannon = true),
			("Old School", s => s.UsedMiniDrones = true),
			("Primary Target Only", s => s.AllDefenseObjectsAlive = false),
			("Big Ships Can't Fly", s => s.BossLaunched = true),
			("Grid Dancer", s => s.TookGridRayDamage = true),
			("Rays Forbidden", s => s.TookRayGunDamage = true),
		};
		string[] names = breaks.Select(b => b.name).Distinct().ToArray();
		// The distinct names, in order, must match every mission's achievements, so no achievement
		// goes untested.
		Assert.Equal(CampaignAndMissionRepository.Instance.GetMissions().SelectMany(m => m.GetMissionAchievements()), names);
		foreach (var (name, brk) in breaks) {
			MissionStatistic broken = Flawless();
			brk(broken);
			// Nothing is unlocked yet, so each false comes from the broken rule itself.
			Assert.False(rules.CheckMissionAchievement(name, broken), name);
		}
		foreach (string name in names) {
			// The first check on a flawless run unlocks and reports the achievement; the second
			// reports nothing, since it is already unlocked.
			Assert.True(rules.CheckMissionAchievement(name, Flawless()), name);
			Assert.Equal(Achievement.Status.Unlocked, AchievementManager.Instance.GetAchievement(name).CurrentStatus);
			Assert.False(rules.CheckMissionAchievement(name, Flawless()), name);
		}
	}

	[Fact]
	public void CareerAchievements_FollowTheirCounter_AreReportedOnce_AndSurviveARestart()
	{
		Kit.Fresh();
		GameController.NewGame();
		AchievementController rules = AchievementController.Instance;
		Achievement bombardier = AchievementManager.Instance.GetAchievement(AchievementManager.BOMBARDIER);
		Career career = CareerRepository.Instance.GetCareer();
		// One step short keeps Bombardier locked while still recording the step count; reaching
		// the count unlocks it once.
		career.TargetsBombed = bombardier.steps - 1;
		Assert.False(rules.CheckCareerAchievement(bombardier.name));
		Assert.Equal((Achievement.Status.Locked, bombardier.steps - 1), (bombardier.CurrentStatus, bombardier.CurrentStepCount));
		career.TargetsBombed = bombardier.steps;
		Assert.True(rules.CheckCareerAchievement(bombardier.name));
		Assert.False(rules.CheckCareerAchievement(bombardier.name));

		Kit.Played(CampaignAndMissionRepository.CP01_M01, true);
		// One completed mission is not enough for Flawless Career; every mission must be completed
		// and none failed.
		Assert.False(rules.CheckCareerAchievement(AchievementManager.FLAWLESS_CAREER));
		foreach (Mission m in CampaignAndMissionRepository.Instance.GetMissions()) {
			Kit.Played(m.Name, true);
		}
		career.FailedAnyMission = true;
		Assert.False(rules.CheckCareerAchievement(AchievementManager.FLAWLESS_CAREER));
		career.FailedAnyMission = false;
		Assert.True(rules.CheckCareerAchievement(AchievementManager.FLAWLESS_CAREER));
		// Saving here is what lets the unlocks survive the restart, where Bombardier is not
		// reported again and Gunslinger stays locked.
		GameController.SaveGameData();

		Kit.Restart();
		Assert.Equal(Achievement.Status.Unlocked, AchievementManager.Instance.GetAchievement(AchievementManager.BOMBARDIER).CurrentStatus);
		Assert.Equal(Achievement.Status.Unlocked, AchievementManager.Instance.GetAchievement(AchievementManager.FLAWLESS_CAREER).CurrentStatus);
		Assert.Equal(Achievement.Status.Locked, AchievementManager.Instance.GetAchievement(AchievementManager.GUNSLINGER).CurrentStatus);
		Assert.False(AchievementController.Instance.CheckCareerAchievement(AchievementManager.BOMBARDIER));
	}
}
