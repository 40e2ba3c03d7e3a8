using UnityEngine;

/// <summary>
/// Tween helpers.
/// </summary>
public static class TweenUtil {

	/// <summary>
	/// Shifts the path's nodes by position, so a path drawn relative to its node follows the node.
	/// </summary>
	public static void AdjustRelativePath(iTweenPath path, Vector3 position) {
		for (int i = 0; i < path.nodes.Count; i++) {
			path.nodes[i] = path.nodes[i] + position;
		}
	}
}
