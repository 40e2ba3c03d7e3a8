/*
 * Switches between the config, HUD, settings, tutorial and summary displays and pauses alongside
 * them. Because TogglePauseGame flips the state, each pause has to be paired with exactly one
 * later toggle. The config panel opens at start unless auto-apply is on.
 */
using UnityEngine;

public class HUDPanelsController : MonoBehaviour {

	public static HUDPanelsController Instance;

	public UIDisplayController configDisplayController;
	public UIDisplayController hudDisplayController;
	public UIDisplayController hudTutorialDisplayController;
	public UIDisplayController settingsDisplayController;
	public UIDisplayController summaryDisplayController;
	
	/// <summary>
	/// True while the HUD is hidden for the config panel, so the pause button does nothing then.
	/// </summary>
	private bool ignorePauseButton;
	
	void Awake() {
		Instance = this;	
	}
	
	// Use this for initialization
	void Start () {
		if(DroneSpawnController.Instance.autoApplyConfig) {
			DisplayDroneHUD();
		} else {
			DisplayConfigPanel();
		}
	}
	
	public void DisplayConfigPanel() {
		LevelController.Instance.TogglePauseGame();
		HideDroneHUD();
		configDisplayController.Display();
	}
	
	public void HideConfigPanel() {
		configDisplayController.Hide();
		DisplayDroneHUD();
		LevelController.Instance.TogglePauseGame();
	}
	
	public void DisplayDroneHUD() {
		ignorePauseButton = false;
		hudDisplayController.Display();	
	}
	
	public void HideDroneHUD() {
		ignorePauseButton = true;
		hudDisplayController.Hide();	
	}
	
	public void OnClickPauseGame() {
		if(!ignorePauseButton) {
			DisplaySettings();
			// Pauses the game here; OnClickResumeGame unpauses it after persisting the settings.
			LevelController.Instance.TogglePauseGame();
		}
	}
	
	public void OnClickResumeGame() {
		SettingsRepository.Instance.Persist();
		HideSettings();
		LevelController.Instance.TogglePauseGame();
	}
	
	protected void DisplaySettings() {
		hudDisplayController.Hide();
		settingsDisplayController.Display();
	}
	
	protected void HideSettings() {
		hudDisplayController.Display();
		settingsDisplayController.Hide();
	}
	
	public void OnClickDisplayTutorial() {
		settingsDisplayController.Hide();
		hudTutorialDisplayController.Display();
	}
	
	public void OnClickHideTutorial() {
		hudTutorialDisplayController.Hide();
		settingsDisplayController.Display();
	}
	
	public void DisplaySummaryPanel() {
		hudDisplayController.Hide();
		summaryDisplayController.Display();
	}
	
	public void OnClickRestartGame() {
		NavigationController.Instance.NavigateTo(Application.loadedLevelName, true);
	}
}
