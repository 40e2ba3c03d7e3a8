using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Target acquisition for the weapons.
/// </summary>
public static class WeaponUtil {

	/// <summary>
	/// The nearest object with the tag within radius, or null.
	/// </summary>
	public static Transform AquireTarget(Vector3 origin, float radius, string tag, bool onlyInsideBoundaries) {
		List<Transform> targets = AquireTargets(origin, radius, tag, onlyInsideBoundaries);
		if (targets.Count > 0) {
			return targets[0];
		}
		return null;
	}

	/// <summary>
	/// The objects with the tag within radius, nearest first; with onlyInsideBoundaries, only those
	/// inside the play area's limits (BoundariesController).
	/// </summary>
	public static List<Transform> AquireTargets(Vector3 origin, float radius, string tag, bool onlyInsideBoundaries) {
		List<Transform> targets = new List<Transform>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag)) {
			Vector3 position = go.transform.position;
			if (Vector3.Distance(origin, position) <= radius
				&& (!onlyInsideBoundaries || BoundariesController.Instance.IsWithinLimits(position))) {
				targets.Add(go.transform);
			}
		}
		targets.Sort(delegate(Transform a, Transform b) {
			return Vector3.Distance(origin, a.position).CompareTo(Vector3.Distance(origin, b.position));
		});
		return targets;
	}

	/// <summary>
	/// Keeps the targets whose height relative to origin lies in [minHight, maxHight].
	/// </summary>
	public static List<Transform> FilterTargetsByHight(Transform origin, List<Transform> targets, float minHight, float maxHight) {
		List<Transform> result = new List<Transform>();
		foreach (Transform target in targets) {
			float relativeHight = target.position.y - origin.position.y;
			if (relativeHight >= minHight && relativeHight <= maxHight) {
				result.Add(target);
			}
		}
		return result;
	}
}
