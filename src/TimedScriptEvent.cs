/*
 * Timed event running its script action once the current time first reaches fireAt; later calls
 * return false.
 */
using UnityEngine;

[System.Serializable]
public class TimedScriptEvent : TimedEvent {

	public ScriptAction scriptAction;

	public override bool Fire(float currentTime) {
		if(!fired && currentTime >= fireAt) {
			fired = true;
			scriptAction.FireAction();
			return true;
		}
		return false;
	}
}
