using UnityEngine;

/// <summary>
/// Each mission scene supplies one subclass that decides success.
/// </summary>
public abstract class MissionObjectivesController : MonoBehaviour {

	public abstract bool IsMissionComplete();
	
	/// <summary>
	/// Returns true when has accomplished the main objective (e.g. destroy enemies or pass through collector).
	/// This is like the IsMissionComplete, but without extra objectives, like "loop X times".
	/// </summary>
	public abstract bool HasAccomplishedMainObjective();
}
