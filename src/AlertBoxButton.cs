using UnityEngine;

/// <summary>
/// On an alert box's Yes or Cancel button: forwards the button's click to its AlertBoxController.
/// </summary>
public class AlertBoxButton : MonoBehaviour {

	public AlertBoxController alertBox;
	public bool isYesButton;

	void OnClick() {
		if (isYesButton) {
			alertBox.OnYes();
		} else {
			alertBox.OnCancel();
		}
	}
}
