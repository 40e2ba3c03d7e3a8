/*
 * Tests of navigation buttons: parameters added to a button travel to the loaded scene, a back
 * button returns to the previous scene without them, a button with no level stays where it is, and
 * retry reloads the current level whatever its own target. Button<T> builds each button inside
 * Engine.Build, and Kit.Click presses it the way NGUI would.
 */
using UnityEngine;
using Xunit;

public class NavigationTests
{
	/// <summary>
	/// Builds a button of type T named after the type, with its target level and loading-screen
	/// flag, inside the engine's build scope.
	/// </summary>
	static T Button<T>(string level, bool loadingScreen = false) where T : NavigationButton
	{
		T button = null;
		Engine.Build(() => {
			button = Kit.Add<T>(typeof(T).Name);
			button.levelToLoad = level;
			button.showLoadingScreen = loadingScreen;
		});
		return button;
	}

	[Fact]
	public void NavigationButton_TakesItsParametersToTheNextScene_AndBackButtonReturnsWithoutThem()
	{
		// Registers an empty "Briefing" level so the button has something to load.
		Kit.Fresh(Levels.GameScreen, setup: () => Engine.RegisterLevel("Briefing", () => { }));
		NavigationButton open = Button<NavigationButton>("Briefing", true);
		open.AddParameter("MISSION_NAME", CampaignAndMissionRepository.CP02_M02);
		open.AddParameter("CAMPAIGN_NAME", "Knowledge is Power");
		// Pausing here shows that navigating clears the pause.
		GameController.Pause();

		Kit.Click(open);
		// The loading screen exists right after the click, before the frame in which the level
		// changes.
		Assert.NotNull(GameObject.Find("Loading Screen(Clone)"));
		Engine.Step();
		Assert.Equal("Briefing", Application.loadedLevelName);
		Assert.False(GameController.IsPaused());
		Assert.Equal(CampaignAndMissionRepository.CP02_M02, NavigationController.Instance.GetParameter<string>("MISSION_NAME"));
		Assert.Equal("Knowledge is Power", NavigationController.Instance.GetParameter<string>("CAMPAIGN_NAME"));
		Assert.Equal(Levels.GameScreen, NavigationController.LastSceneLoaded);

		// The back button has no level of its own, yet returns to LastSceneLoaded; afterwards the
		// parameter lookup logs an error and yields null, read without an extra frame.
		Kit.Click(Button<BackButton>(""));
		Engine.Step();
		Assert.Equal(Levels.GameScreen, Application.loadedLevelName);
		string missing = null;
		Assert.Contains("Parameter [MISSION_NAME] doesn't exists!", Kit.Log(() => missing = NavigationController.Instance.GetParameter<string>("MISSION_NAME"), false));
		Assert.Null(missing);
	}

	[Fact]
	public void NavigationButton_WithoutALevelStaysPut_AndRetryReloadsTheCurrentLevel()
	{
		Kit.Fresh(CampaignAndMissionRepository.CP01_M02);
		// An empty target only logs the unknown-level message, with no load attempt.
		string log = Kit.Log(() => Kit.Click(Button<NavigationButton>("")));
		Assert.Contains("Trying to navigate no an unknown Level.", log);
		Assert.DoesNotContain("couldn't be loaded", log);
		Assert.Equal(CampaignAndMissionRepository.CP01_M02, Application.loadedLevelName);

		// Retry ignores its "Elsewhere" target and reloads the current mission, which brings a new
		// LevelController instance.
		RetryButton retry = Button<RetryButton>("Elsewhere");
		Engine.Step();
		LevelController before = LevelController.Instance;
		Kit.Click(retry);
		Engine.Step();
		Assert.Equal(CampaignAndMissionRepository.CP01_M02, Application.loadedLevelName);
		Assert.NotSame(before, LevelController.Instance);
	}
}
