/*
 * Timed event that fires its power-up action only once, when the current time reaches fireAt.
 */
using UnityEngine;

[System.Serializable]
public class TimedPowerUpEvent : TimedEvent {

	public PowerUpAction powerUpAction;

	public override bool Fire(float currentTime) {
		if(!fired && currentTime >= fireAt) {
			fired = true;
			powerUpAction.FireAction();
			return true;
		}
		return false;
	}
}
