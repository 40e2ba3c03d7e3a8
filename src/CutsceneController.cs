/*
 * Swaps player-driven play for a cutscene and back: PlayCutscene turns off player controls, the
 * main camera and drone HUD and shows this object, while StopCutscene restores them or fires a
 * mission-end action, per endOption.
 */
using UnityEngine;

public class CutsceneController: MonoBehaviour {
	public enum EndOptions { ResumeMission, EndMission};
	public EndOptions endOption = EndOptions.EndMission;

	private Camera mainCamera;

	protected virtual void Start () {
		// Starts hidden, so the cutscene is shown only once PlayCutscene activates it.
		gameObject.SetActive (false);
	}

	public virtual void PlayCutscene () {
		LevelController.Instance.PlayerControlsEnabled = false;
		// Cached because a disabled camera is no longer returned by Camera.main, so ResumeMission
		// can re-enable this same camera.
		mainCamera = Camera.main;
		if (mainCamera != null)
			mainCamera.enabled = false;
		HUDPanelsController.Instance.HideDroneHUD ();
		gameObject.SetActive (true);
	}	
				
	public virtual void StopCutscene () {
		switch (endOption) {
		case EndOptions.ResumeMission:
			ResumeMission ();
			break;
		case EndOptions.EndMission:
			EndMission ();
			break;

		}
	}
		
	protected virtual void ResumeMission () {
		gameObject.SetActive (false);
		Camera cameraToEnable = mainCamera != null ? mainCamera : Camera.main;
		if (cameraToEnable != null)
			cameraToEnable.enabled = true;
		LevelController.Instance.PlayerControlsEnabled = true;
		HUDPanelsController.Instance.DisplayDroneHUD ();
	}

	protected virtual void EndMission () {
		MissionEndAction endAction = new MissionEndAction ();

		endAction.FireAction ();
	}
}
