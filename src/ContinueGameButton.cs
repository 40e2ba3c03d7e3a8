/*
 * Enables this button only when the saved career has a callsign, and on click navigates to its
 * level without passing parameters.
 */
using UnityEngine;

public class ContinueGameButton : NavigationButton {
	
	// Use this for initialization
	void Start () {
	 	UIButton btn = GetComponent<UIButton>();
		if(string.IsNullOrEmpty(CareerRepository.Instance.GetCareer().Callsign)) {
			btn.isEnabled = false;
		} else {
			btn.isEnabled = true;	
		}
	}
	
	protected override void OnClick () {
		NavigationController.Instance.NavigateTo(levelToLoad, showLoadingScreen);
	}
}
