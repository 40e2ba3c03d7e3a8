/*
 * Starts a new game, but first shows a confirmation alert when a career with a callsign already
 * exists. The alert calls Yes or Cancel on this object by name: Yes resets the game and navigates,
 * and Cancel destroys the alert.
 */
using UnityEngine;

public class NewGameButton : NavigationButton {
	public GameObject alertBoxPrefab;
	private GameObject alertBoxObject;
	
	private void OnEnable() {
	
	}
	protected override void OnClick() {
		if(!string.IsNullOrEmpty(CareerRepository.Instance.GetCareer().Callsign)) {
			// Each click on an existing career creates a new alert instance.
			alertBoxObject = (GameObject)GameObject.Instantiate(alertBoxPrefab);
			AlertBoxController alertController = alertBoxObject.GetComponent<AlertBoxController>();
			alertController.textLabel.text = "You already have a Career. Creating a new Game will erase all your previous progression. Do you want to Proceed?";
			alertController.eventReceiver = gameObject;
			alertController.yesFunction = "Yes";
			alertController.cancelFunction = "Cancel";
		}	else {
			NewGame();
		}
	}
	
	private void Yes() {
			NewGame();
	}
	
	private void Cancel() {
			GameObject.Destroy(alertBoxObject);
	}
	
	private void NewGame() {
			// The game is reset before navigating, so the next scene sees the new state.
			GameController.NewGame();
			NavigationController.Instance.NavigateTo(levelToLoad, showLoadingScreen);
	}
}
