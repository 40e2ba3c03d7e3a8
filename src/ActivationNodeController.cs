/*
 * Fires its activation action each time a ProximityTrigger collider enters, and picks the editor
 * icon from the action's activate flag.
 */
using UnityEngine;

public class ActivationNodeController : MonoBehaviour {
	
	public ActivationAction activationAction;
	
	void OnDrawGizmos() {
		if(activationAction.activate) {
			Gizmos.DrawIcon (transform.position, "Activ.png", true);
		} else {
			Gizmos.DrawIcon (transform.position, "Deactiv.png", true);
		}
	}
	
	void OnTriggerEnter(Collider col) {
        if(col.CompareTag("ProximityTrigger")) {
			activationAction.FireAction();
		}
	}
}
