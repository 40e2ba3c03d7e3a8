/*
 * Mirrors the stored HUD controls orientation in a pair of checkboxes and writes the side the
 * player picks back to the settings.
 */
using UnityEngine;

public class HUDControlsCheckGroup : MonoBehaviour
{
	public UICheckbox rightHandedCB;
	public UICheckbox leftHandedCB;
	
	// Use this for initialization
	void Start ()
	{
		// If the stored orientation is neither value, neither box is checked at start.
		if(Settings.Instance.HudControlsOrientation == Settings.ControlsOrientation.RightHanded){
			rightHandedCB.isChecked = true;
		} else if(Settings.Instance.HudControlsOrientation == Settings.ControlsOrientation.LeftHanded) {
			leftHandedCB.isChecked = true;
		}
	}
	
	/// <summary>
	/// Only activation acts; a false value, sent when a box is unchecked, changes nothing.
	/// </summary>
	void OnActivateRight( bool isActive ) {
		if(isActive) {
			Settings.Instance.HudControlsOrientation = Settings.ControlsOrientation.RightHanded;
			Settings.Instance.ApplySoundOptions();
		}
	}
	
	void OnActivateLeft( bool isActive ) {
		if(isActive) {
			Settings.Instance.HudControlsOrientation = Settings.ControlsOrientation.LeftHanded;
			Settings.Instance.ApplySoundOptions();
		}
	}
}
