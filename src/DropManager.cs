/*
 * Limits how many of each collectible can drop and instantiates one only while its remaining count
 * is above zero. DropConfig pairs a collectible prefab with that count and is serializable for the
 * inspector. GetDrop looks up a config by code, spends one from the count and creates the object,
 * or returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DropConfig {
	public Collectible drop;
	public int available;
}

public class DropManager : MonoBehaviour {
	
	public List<DropConfig> availableDrops;

	public static DropManager Instance;
	
	private void Awake() {
		Instance = this;
	}

	public GameObject GetDrop(string collectibleCode, Vector3 dropPosition, Quaternion dropRotation) {
		DropConfig dc = FindDrop(collectibleCode);
		// Returns null for an unknown code or an exhausted count, so callers must handle null.
		if (dc != null && dc.available > 0) {
			dc.available = dc.available - 1;
			return (GameObject) Instantiate(dc.drop.gameObject, dropPosition, dropRotation);
		}
		return null;
	}

	private DropConfig FindDrop(string collectibleCode) {
		foreach (var dropConfig in availableDrops) {
			// With duplicate codes, the first matching entry in list order is used.
			if (dropConfig.drop.code == collectibleCode) {
				return dropConfig;
			}
		}
		return null;
	}
	
	public void Dump() {
		Debug.Log("Dumping Drop Info:");
		foreach (var dropConfig in availableDrops) {
			Debug.Log("Drop Code: " + dropConfig.drop.code + " Still available: " + dropConfig.available);
		}
	}
}
