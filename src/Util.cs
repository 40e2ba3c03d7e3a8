using UnityEngine;

/// <summary>
/// General helpers.
/// </summary>
public static class Util {

	/// <summary>
	/// Sets the tag of every object below root (not root itself) to "Untagged", so they are no
	/// longer found as targets.
	/// </summary>
	public static void UntagChildren(Transform root) {
		foreach (Transform child in root.GetComponentsInChildren<Transform>()) {
			if (child != root) {
				child.gameObject.tag = "Untagged";
			}
		}
	}
}
