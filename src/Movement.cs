using UnityEngine;

/// <summary>
/// Base of the spawn movements. LaunchNodeController reads movementSpeed to time a launch.
/// </summary>
public abstract class Movement : MonoBehaviour {

	public float movementSpeed = 10f;
}
