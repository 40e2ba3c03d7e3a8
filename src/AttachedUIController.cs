using UnityEngine;

/// <summary>
/// Attaches extra UI (e.g. a mission's own gauges) to docks in the HUD when a UI action fires.
/// uiPrefabs[i] goes to docks[i].
/// </summary>
public class AttachedUIController : MonoBehaviour {

	public GameObject[] uiPrefabs;
	public GameObject[] docks;

	public void AttachUIs() {
		for (int i = 0; i < uiPrefabs.Length; i++) {
			HUDController.Instance.AttachUI(uiPrefabs[i], docks[i]);
		}
	}
}
