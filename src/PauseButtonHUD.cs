/*
 * Toggles the level's pause state when the button is clicked.
 */
using UnityEngine;

public class PauseButtonHUD : MonoBehaviour {
	void OnClick() {
		LevelController.Instance.TogglePauseGame();
	}
}
