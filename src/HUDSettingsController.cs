/*
 * Shows the current mission's name at Start.
 */
using UnityEngine;

public class HUDSettingsController : MonoBehaviour {
	
	public UILabel missionName;
	
	// Use this for initialization
	void Start () {
		missionName.text = LevelController.Instance.GetMission().Name;
	}
}
