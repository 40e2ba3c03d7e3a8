/*
 * Fires the dolly action on each ProximityTrigger entry and shows an up or down icon chosen by the
 * action's direction.
 */
using UnityEngine;

public class DollyNodeController : MonoBehaviour {
	
	public DollyAction dollyAction;
	
	void OnDrawGizmos() {
		// Any other direction value draws no icon.
		if(dollyAction.direction == DollyAction.DollyDirection.down) {
			Gizmos.DrawIcon (transform.position, "Down.png", true);
		} else if (dollyAction.direction == DollyAction.DollyDirection.up) {
			Gizmos.DrawIcon (transform.position, "Up.png", true);
		}
	}
	
	void OnTriggerEnter(Collider col) {
        if(col.CompareTag("ProximityTrigger")) {
			dollyAction.FireAction();
		}
	}
}
