using UnityEngine;

/// <summary>
/// Moves a battleship with GoKit to the waypoint of a movement mode (waypoints are local positions,
/// indexed by the mode's number); a mode without a waypoint leaves the ship where it is.
/// </summary>
public class BattleshipMovement : MonoBehaviour
{
	public Vector3[] waypoints = new Vector3[0];
	public float moveTime = 4f;

	public void Move(int mode)
	{
		if (mode < 0 || mode >= waypoints.Length)
		{
			return;
		}
		Go.killAllTweensWithTarget(transform);
		transform.localPositionTo(moveTime, waypoints[mode]);
	}
}
