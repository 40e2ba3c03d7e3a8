/*
 * With the left-handed setting, Start moves the special buttons under the right anchor and the
 * pause button under the left anchor at fixed offsets. Otherwise the scene layout stays as placed.
 */
using UnityEngine;

public class HUDOrientationController : MonoBehaviour {
	
	public GameObject leftAnchor;
	public GameObject rightAnchor;
	
	public GameObject specialButtonsGroup;
	
	public GameObject pauseButton;
	
	// Use this for initialization
	void Start () {
		if(Settings.Instance.HudControlsOrientation == Settings.ControlsOrientation.LeftHanded) {
			specialButtonsGroup.transform.parent = rightAnchor.transform;
			specialButtonsGroup.transform.localPosition = new Vector3(-80, 0, 0);
			
			pauseButton.transform.parent = leftAnchor.transform;
			pauseButton.transform.localPosition = new Vector3(40, 40, 0);
		}
	}
}
