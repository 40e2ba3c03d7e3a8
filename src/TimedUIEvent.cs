/*
 * Timed event that fires its UI action once the current time reaches fireAt.
 */
using UnityEngine;

[System.Serializable]
public class TimedUIEvent : TimedEvent {

	public UIAction uiAction;

	public override bool Fire(float currentTime) {
		if(!fired && currentTime >= fireAt) {
			fired = true;
			uiAction.FireAction();
			return true;
		}
		return false;
	}
}
