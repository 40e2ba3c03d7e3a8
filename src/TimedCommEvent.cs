/*
 * Timed event that runs its comm action once, when the given time reaches fireAt.
 */
using UnityEngine;

[System.Serializable]
public class TimedCommEvent : TimedEvent {

	public CommAction commAction;

	public override bool Fire(float currentTime) {
		if(!fired && currentTime >= fireAt) {
			fired = true;
			commAction.FireAction();
			return true;
		}
		return false;
	}
}
