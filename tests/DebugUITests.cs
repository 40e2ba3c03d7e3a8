/*
 * Checks the debug overlay's clock and frame-rate labels, both in a debug-build mission and on
 * their own.
 */
using UnityEngine;
using Xunit;

public class DebugUITests
{
	static GameObject DebugUIPrefab() => Engine.Prefab(() => {
		DebugUIController ui = Kit.Add<DebugUIController>("Debug UI");
		ui.elapsedTime = Levels.Label(ui.gameObject, "Elapsed Time");
		ui.fps = Levels.Label(ui.gameObject, "FPS");
		return ui.gameObject;
	});

	[Fact]
	public void DebugBuild_MissionShowsTheDebugUI_WithTheMissionTimeAndFrameRate_ZeroWhilePaused()
	{
		const string mission = CampaignAndMissionRepository.CP01_M01;
		Kit.Fresh(mission, setup: () => {
			((GameObject)Resources.Load(MainGameControllerPrefab.NAME)).GetComponent<GameController>().debug = true;
			GameObject prefab = DebugUIPrefab();
			Engine.RegisterLevel(mission, () => {
				Levels.BuildMission();
				GameObject.Find("Level Controller").GetComponent<LevelController>().debugUIPrefab = prefab;
			});
		});
		// With the drone configuration screen open, the clock stands at zero and the frame rate
		// shows 0.00 in red.
		Engine.Run(1.5f);
		DebugUIController ui = Kit.Find<DebugUIController>();
		Assert.Equal("00:00", ui.elapsedTime.text);
		Assert.Equal("[FF0000]0.00[-]", ui.fps.text);

		Kit.Click(DroneConfigController.Instance, "Accept Button", "OnClickAccept");
		Engine.Run(2.5f);
		// About 2 of the 2.5 seconds after accepting count on the mission clock, and 50 frames a
		// second show in green.
		Assert.Equal("00:02", ui.elapsedTime.text);
		Assert.Equal("[009900]50.00[-]", ui.fps.text);
	}

	[Fact]
	public void DebugUI_SplitsMinutesAndSeconds_AndShowsTenFramesASecondInRed()
	{
		Kit.Fresh();
		Engine.Build(() => Object.Instantiate(DebugUIPrefab()));
		// 0.1-second steps give 10 frames a second, shown in red. 125.7 seconds is 2 minutes and 5
		// whole seconds.
		Engine.Run(125.7f, 0.1f);
		DebugUIController ui = Kit.Find<DebugUIController>();
		Assert.Equal("02:05", ui.elapsedTime.text);
		Assert.Equal("[FF0000]10.00[-]", ui.fps.text);
	}
}
