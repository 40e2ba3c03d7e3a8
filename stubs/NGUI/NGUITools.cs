// Stand-in for NGUI 2.x's NGUITools helpers (UI library, not rebuilt).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class NGUITools {
	/// <summary>A copy of the prefab (named as it), child of parent, local position zero, no rotation, scale one, parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		return Attach(parent, go);
	}

	/// <summary>Destroys obj; a GameObject leaves its parent at once, so a table repositioned right after no longer counts it.</summary>
	public static void Destroy(Object obj) {
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	static GameObject Attach(GameObject parent, GameObject go) {
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = new Vector3(1f, 1f, 1f);
		go.layer = parent.layer;
		return go;
	}

	// UIGrid/UITable layout: active children in name order (ties keep child order), one cellHeight under another.
	internal static void Stack(Transform parent, float cellHeight) {
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
			if (parent.GetChild(i).gameObject.activeSelf) children.Add(parent.GetChild(i));
		int row = 0;
		foreach (Transform c in children.OrderBy(c => c.gameObject.name, System.StringComparer.Ordinal))
			c.localPosition = new Vector3(0f, -cellHeight * row++, 0f);
	}
}
