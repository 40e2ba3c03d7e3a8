/*
 * These tests drive the main menu through a fresh start, a saved career, and reloads done by
 * Kit.Restart. The New Game path opens an AlertBoxController that calls back into the menu. Cancel
 * keeps the career and Yes wipes it, and the box's removal is left to whatever handler receives
 * the answer. The remaining tests cover Quit saving before it quits, the full-version button that
 * only the free build shows, and the Facebook and Google Play hooks. Those hooks are checked by
 * comparing the recorded FB and PlayGameServices lists against a count taken beforehand.
 */
using UnityEngine;
using Xunit;

public class MainScreenTests
{
	static MainScreenController Menu => Kit.Find<MainScreenController>();

	[Fact]
	public void FirstRun_ContinueIsDisabled_NewGameStartsACareerAndTheFirstMission()
	{
		Kit.Fresh();
		Assert.False(Menu.resumeButton.GetComponent<UIButton>().isEnabled);

		Kit.Click(Menu.newButton);
		// With no career saved yet, New Game starts at once and shows no confirmation.
		Assert.Null(Kit.Find<AlertBoxController>());
		// The level change only takes effect on the next engine step.
		Engine.Step();
		Assert.Equal(CampaignAndMissionRepository.CP01_M01, Application.loadedLevelName);
		Assert.Equal("Rookie", CareerRepository.Instance.GetCareer().Callsign);
	}

	[Fact]
	public void SavedCareer_ContinueGoesToTheControlRoom()
	{
		Kit.Fresh();
		GameController.NewGame();
		Kit.Restart();
		Assert.True(Kit.Click(Menu.resumeButton));
		Engine.Step();
		Assert.Equal(Levels.GameScreen, Application.loadedLevelName);
	}

	[Fact]
	public void SavedCareer_NewGameAsksFirst_CancelKeepsTheCareer_YesStartsOver()
	{
		Kit.Fresh();
		GameController.NewGame();
		// Records a completed first mission, so the test can later check whether the career kept
		// it.
		Kit.Played(CampaignAndMissionRepository.CP01_M01, true, 3, 3);
		GameController.SaveGameData();
		Kit.Restart();

		Kit.Click(Menu.newButton);
		AlertBoxController alert = Kit.Find<AlertBoxController>();
		Assert.StartsWith("You already have a Career.", alert.textLabel.text);
		Kit.Click(alert, "Cancel Button", "OnCancel");
		Engine.Step();
		Assert.Null(Kit.Find<AlertBoxController>());
		Assert.Equal(Levels.MainScreen, Application.loadedLevelName);
		// The mission statistic is still present after Cancel, so the career was kept.
		Assert.True(CampaignAndMissionRepository.Instance.HasStatistic(CampaignAndMissionRepository.CP01_M01));

		// The box leaves its removal to the receiver: an answer that doesn't remove it keeps it.
		Kit.Click(Menu.newButton);
		alert = Kit.Find<AlertBoxController>();
		(alert.eventReceiver, alert.cancelFunction) = (Menu.gameObject, "SetupMenuButtons");
		Kit.Click(alert, "Cancel Button", "OnCancel");
		Engine.Step();
		// The same box is still present because the substituted cancel handler does not remove it.
		Assert.Same(alert, Kit.Find<AlertBoxController>());
		// The box is destroyed by hand so that the next New Game click finds only the fresh box.
		Object.Destroy(alert.gameObject);
		Engine.Step();

		Kit.Click(Menu.newButton);
		Kit.Click(Kit.Find<AlertBoxController>(), "Yes Button", "OnYes");
		Engine.Step();
		Assert.Equal(CampaignAndMissionRepository.CP01_M01, Application.loadedLevelName);
		// Yes started a new career: the first mission's statistic is gone.
		Assert.False(CampaignAndMissionRepository.Instance.HasStatistic(CampaignAndMissionRepository.CP01_M01));
	}

	[Fact]
	public void Quit_SavesTheGameAndQuits()
	{
		Kit.Fresh();
		GameController.NewGame();
		CareerRepository.Instance.GetCareer().Callsign = "Ace";
		Assert.True(Menu.quitButton.gameObject.activeSelf);
		Kit.Click(Menu.quitButton);
		Assert.True(Engine.QuitRequested);
		// The callsign set just before Quit is read back after the reload, which shows Quit saved
		// the game first.
		Kit.Restart();
		Assert.Equal("Ace", CareerRepository.Instance.GetCareer().Callsign);
	}

	[Fact]
	public void FullVersionButton_OnlyInTheFreeBuild_OpensTheFullGamesAddress()
	{
		Kit.Fresh();
		Assert.False(Menu.fullVersionButton.gameObject.activeSelf);
		Kit.Restart(isFree: true);
		Assert.True(Menu.fullVersionButton.gameObject.activeSelf);
		// Kit.Log captures the logged output of the click, and the opened address appears in it.
		string log = Kit.Log(() => Kit.Click(Menu.fullVersionButton));
		Assert.Contains("OpenURL: " + GameController.Instance.fullGameURL, log);
	}

	[Fact]
	public void FacebookButtons_ReachFacebook_WhichStaysNotLoggedIn_SoNoScoreIsPublished()
	{
		Kit.Fresh();
		FacebookLoginButton login = null;
		FacebookPublishScore publish = null;
		Engine.Build(() => {
			login = Kit.Add<FacebookLoginButton>("Facebook Login", Menu.gameObject);
			publish = Kit.Add<FacebookPublishScore>("Facebook Publish", Menu.gameObject);
		});
		Kit.Played(CampaignAndMissionRepository.CP01_M01, true, 1, 1);
		// A baseline count of published scores, so the check below is not affected by earlier
		// entries.
		int published = FB.publishedScores.Count;

		// The login button only logs that no one is logged in.
		Assert.Contains("Facebook login: not logged in", Kit.Log(() => Kit.Click(login)));
		Kit.Click(publish);
		// With no login, publishing adds no score.
		Assert.Equal(published, FB.publishedScores.Count);
	}

	[Fact]
	public void GooglePlaySignInFailure_IsLogged_SynchronizesNothing_AndIsNoLongerHeardOffScreen()
	{
		Kit.Fresh();
		// One step of progress is saved, which is not enough to unlock the achievement.
		AchievementManager.Instance.GetAchievement("Perfect Shootout").CurrentStepCount = 1;
		GameController.SaveGameData();
		int reported = PlayGameServices.unlockedAchievements.Count;

		// The restart runs the menu's sign-in again. The failure is logged, and nothing is
		// reported afterwards.
		string log = Kit.Log(() => Kit.Restart());
		Assert.Contains("Error: authenticationFailedEvent: Google Play Game Services not available", log);
		Assert.Equal(reported, PlayGameServices.unlockedAchievements.Count);

		Engine.LoadLevel(Levels.GameScreen);
		// After the menu level is left, a fresh authenticate call produces no log entry from the
		// failure handler.
		Assert.DoesNotContain("authenticationFailedEvent", Kit.Log(PlayGameServices.authenticate));
	}

	[Fact]
	public void AchievementSync_ReportsOnlyTheUnlockedOnesToGooglePlay_ThenCallsBack()
	{
		Kit.Fresh();
		Achievement won = AchievementManager.Instance.GetAchievement("Perfect Shootout");
		// Setting the step count to the full number of steps unlocks the achievement.
		won.CurrentStepCount = won.steps;
		PlayGameServices.unlockedAchievements.Clear();
		bool calledBack = false;

		IntegrationManager.Instance.SynchronizeAchievements(() => calledBack = true);
		// Only the unlocked achievement's Google Play ID is reported, even though the list was
		// emptied first.
		Assert.Equal(new[] { won.googleGameServiceID }, PlayGameServices.unlockedAchievements);
		Assert.True(calledBack);
	}
}
