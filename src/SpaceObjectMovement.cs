using UnityEngine;

/// <summary>
/// Self-handled drift: once Move is called the object keeps flying in the direction it faced at
/// that moment, at movementSpeed.
/// </summary>
public class SpaceObjectMovement : Movement {

	protected Vector3 driftDirection;
	protected bool moving;

	/// <summary>
	/// The direction is taken at the call, before SpaceObject.Start gives the object a random
	/// rotation, so the spin does not change the course.
	/// </summary>
	public void Move(MovementSolution movementSolution) {
		driftDirection = transform.forward;
		moving = true;
	}

	void Update() {
		if(moving) {
			transform.position += driftDirection * movementSpeed * Time.deltaTime;
		}
	}
}
