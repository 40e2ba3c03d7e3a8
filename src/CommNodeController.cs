/*
 * Fires the comm action only the first time a ProximityTrigger collider enters; the nodeFired flag
 * makes later entries do nothing.
 */
using UnityEngine;

public class CommNodeController : MonoBehaviour {
	
	public CommAction commAction;
	
	private bool nodeFired = false;
	
	void OnDrawGizmos() {
		Gizmos.DrawIcon (transform.position, "CommStart.png", true);
	}
	
	void OnTriggerEnter(Collider col) {
        if(col.CompareTag("ProximityTrigger") && !nodeFired) {
			nodeFired = true;
			commAction.FireAction();
		}
	}
}
