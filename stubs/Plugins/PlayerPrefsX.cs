// Stand-in for the PlayerPrefsX helper (Unity wiki ArrayPrefs2, not rebuilt): booleans stored as int 1/0 in PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX {
	public static bool SetBool(string name, bool value) {
		PlayerPrefs.SetInt(name, value ? 1 : 0);
		return true;
	}

	public static bool GetBool(string name) { return PlayerPrefs.GetInt(name) == 1; }
}
