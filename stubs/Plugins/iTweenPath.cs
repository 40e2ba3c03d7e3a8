// Stand-in for the iTween "Visual Path Editor" iTweenPath component (Pixelplacement, editor path tool, not rebuilt): named node lists.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour {
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	static readonly List<iTweenPath> enabledPaths = new List<iTweenPath>();

	void OnEnable() { enabledPaths.Add(this); }
	void OnDisable() { enabledPaths.Remove(this); }

	/// <summary>The nodes of the enabled path of that name (case ignored), or null when there is none.</summary>
	public static Vector3[] GetPath(string requestedName) {
		foreach (iTweenPath p in enabledPaths)
			if (string.Equals(p.pathName, requestedName, StringComparison.OrdinalIgnoreCase)) return p.nodes.ToArray();
		return null;
	}
}
