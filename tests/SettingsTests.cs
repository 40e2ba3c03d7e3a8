/*
 * Tests of settings stored in PlayerPrefs: handedness chosen in the mission's settings panel is
 * saved when the game resumes and lays out the HUD on the next run, and saved volumes are read
 * back, except that a save missing a key is replaced by defaults. MissionWithSettings registers a
 * mission level that adds the settings panel, the handedness checkboxes and the HUD anchors.
 * Kit.Fresh clears PlayerPrefs, while Kit.Restart keeps them, which is what lets a choice cross
 * runs.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
	const string Mission = CampaignAndMissionRepository.CP01_M01;

	/// <summary>The host's mission level plus the settings panel's parts and the HUD's anchors.</summary>
	static void MissionWithSettings() => Engine.RegisterLevel(Mission, () => {
		Levels.BuildMission();
		GameObject ui = Levels.Obj("Settings UI");
		// The mission title label, which shows the mission's name once the level loads.
		Kit.Add<HUDSettingsController>("Mission Title", ui).missionName = Levels.Label(ui, "Mission Name");
		HUDControlsCheckGroup group = Kit.Add<HUDControlsCheckGroup>("Handedness", ui);
		group.rightHandedCB = Check(group, "Right Handed", "OnActivateRight");
		group.leftHandedCB = Check(group, "Left Handed", "OnActivateLeft");
		HUDOrientationController hud = Kit.Add<HUDOrientationController>("HUD Layout", ui);
		hud.leftAnchor = Levels.Obj("Left Anchor", ui);
		hud.rightAnchor = Levels.Obj("Right Anchor", ui);
		hud.specialButtonsGroup = Levels.Obj("Special Buttons", hud.leftAnchor);
		hud.pauseButton = Levels.Obj("Pause Button", hud.rightAnchor);
	});

	/// <summary>
	/// A checkbox that reports changes to the group through the named function.
	/// </summary>
	static UICheckbox Check(HUDControlsCheckGroup group, string name, string function)
	{
		UICheckbox box = Kit.Add<UICheckbox>(name, group.gameObject);
		box.eventReceiver = group.gameObject;
		box.functionName = function;
		return box;
	}

	[Fact]
	public void Handedness_ChosenInTheSettingsPanel_IsSavedOnResume_AndLaysOutTheHudOnTheNextRun()
	{
		Kit.Fresh(Mission, setup: MissionWithSettings);
		Assert.Equal(Mission, Kit.Find<HUDSettingsController>().missionName.text);
		HUDControlsCheckGroup group = Kit.Find<HUDControlsCheckGroup>();
		// A first run defaults to right-handed, with the special buttons under the left anchor.
		Assert.True(group.rightHandedCB.isChecked);
		Assert.False(group.leftHandedCB.isChecked);
		HUDOrientationController hud = Kit.Find<HUDOrientationController>();
		Assert.Same(hud.leftAnchor.transform, hud.specialButtonsGroup.transform.parent);

		// The drone configuration is accepted first, then pausing opens the panel where handedness
		// is changed.
		Kit.Click(DroneConfigController.Instance, "Accept Button", "OnClickAccept");
		HUDPanelsController.Instance.OnClickPauseGame();
		Kit.Click(group.leftHandedCB);
		Assert.Equal(Settings.ControlsOrientation.LeftHanded, Settings.Instance.HudControlsOrientation);
		// Resuming is the step that saves the choice, so the restart below can read it.
		HUDPanelsController.Instance.OnClickResumeGame();

		Kit.Restart(Mission, setup: MissionWithSettings);
		group = Kit.Find<HUDControlsCheckGroup>();
		Assert.True(group.leftHandedCB.isChecked);
		Assert.False(group.rightHandedCB.isChecked);
		hud = Kit.Find<HUDOrientationController>();
		// Left-handed layout mirrors the HUD: special buttons move under the right anchor at (-80,
		// 0, 0) and the pause button under the left anchor at (40, 40, 0).
		Assert.Same(hud.rightAnchor.transform, hud.specialButtonsGroup.transform.parent);
		Assert.Equal(new Vector3(-80, 0, 0), hud.specialButtonsGroup.transform.localPosition);
		Assert.Same(hud.leftAnchor.transform, hud.pauseButton.transform.parent);
		Assert.Equal(new Vector3(40, 40, 0), hud.pauseButton.transform.localPosition);
	}

	[Fact]
	public void SavedSettings_AreReadAndApplied_ButAPartialSaveIsResetToTheDefaults()
	{
		Kit.Fresh();
		// A fresh run writes the defaults, including 0.75 sensitivity.
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("CTRL_SENS"));
		PlayerPrefs.SetFloat("MUSIC_VOL", 0.3f);
		PlayerPrefs.SetFloat("SFX_VOL", 0.4f);
		PlayerPrefs.SetInt("HUD_CTRL_ORIENT", (int)Settings.ControlsOrientation.LeftHanded);
		PlayerPrefs.Save();

		Kit.Restart();
		Assert.Equal(0.3f, SoundManager.GetVolumeMusic());
		Assert.Equal(0.4f, SoundManager.GetVolumeSFX());
		Assert.Equal(Settings.ControlsOrientation.LeftHanded, Settings.Instance.HudControlsOrientation);

		// With one key removed, the load falls back to every default (volume 1, sensitivity 0.75,
		// right-handed), not only the missing one, and writes the key back.
		PlayerPrefs.DeleteKey("CTRL_SENS");
		PlayerPrefs.Save();
		Kit.Restart();
		Assert.Equal(1f, Settings.Instance.MusicVolume);
		Assert.Equal(0.75f, Settings.Instance.ControllerSensitivity);
		Assert.Equal(Settings.ControlsOrientation.RightHanded, Settings.Instance.HudControlsOrientation);
		Assert.Equal(1f, SoundManager.GetVolumeMusic());
		Assert.True(PlayerPrefs.HasKey("CTRL_SENS"));
	}
}
