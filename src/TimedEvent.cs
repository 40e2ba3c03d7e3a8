using UnityEngine;

/// <summary>
/// Base for scheduled mission events; subclasses run their action once when the current time
/// reaches fireAt.
/// </summary>
public abstract class TimedEvent {

	public string scriptCode;
	
	// time at which it will be fired
	public float fireAt;
	
	// to markup the event already fired
	public bool fired;

	/// <summary>
	/// Returns true only on the call that actually fires the event.
	/// </summary>
	public abstract bool Fire(float currentTime);
}
