/*
 * Timed event firing its mission-end action once, as soon as the current time reaches fireAt.
 */
using UnityEngine;

[System.Serializable]
public class TimedMissionEndEvent : TimedEvent {

	public MissionEndAction missionEndAction;

	public override bool Fire(float currentTime) {
		if(!fired && currentTime >= fireAt) {
			fired = true;
			missionEndAction.FireAction();
			return true;
		}
		return false;
	}
}
