/*
 * Timed event that fires its mission-speed action a single time once the current time reaches
 * fireAt.
 */
using UnityEngine;

[System.Serializable]
public class TimedMissionSpeedEvent : TimedEvent {

	public MissionSpeedAction missionSpeedAction;

	public override bool Fire(float currentTime) {
		if(!fired && currentTime >= fireAt) {
			fired = true;
			missionSpeedAction.FireAction();
			return true;
		}
		return false;
	}
}
