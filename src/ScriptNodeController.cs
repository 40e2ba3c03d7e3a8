/*
 * Shows a script icon and fires the script action on every ProximityTrigger collider entry.
 */
using UnityEngine;

public class ScriptNodeController : MonoBehaviour {
	
	public ScriptAction scriptAction;
	
	void OnDrawGizmos() {
		Gizmos.DrawIcon (transform.position, "Script.png", true);
	}
	
	void OnTriggerEnter(Collider col) {
        if (col.CompareTag("ProximityTrigger")) {
			scriptAction.FireAction();
		}
	}
}
