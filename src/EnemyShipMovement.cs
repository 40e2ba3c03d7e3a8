using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flies a spawned ship along a named iTweenPath, from where it is through every node.
/// </summary>
public class EnemyShipMovement : Movement {

	public void Move(string pathName, bool lookAtPath, MovementSolution movementSolution) {
		Move(pathName, movementSpeed, lookAtPath, movementSolution);
	}

	/// <summary>
	/// There is no iTween library in the project, so the iTween solution follows the path's nodes
	/// with the same GoKit tween as the GoKit solution. The duration is the path length over the
	/// speed.
	/// </summary>
	public void Move(string pathName, float speed, bool lookAtPath, MovementSolution movementSolution) {
		// As in LaunchNodeController, the first and last points are doubled so the spline has a
		// control point before the first segment and after the last one.
		List<Vector3> points = new List<Vector3>();
		points.Add(transform.position);
		points.Add(transform.position);
		points.AddRange(iTweenPath.GetPath(pathName));
		points.Add(points[points.Count - 1]);

		GoSpline path = new GoSpline(points);
		path.buildPath();

		LookAtType lookAt = lookAtPath ? LookAtType.NextPathNode : LookAtType.None;

		Go.to(transform, path.GetPathLength() / speed, new TweenConfig().positionPath(path, false, lookAt));
	}
}
