/*
 * Shows a boss icon in the editor and fires the boss encounter action each time a ProximityTrigger
 * collider enters.
 */
using UnityEngine;

public class BossNodeController : MonoBehaviour {
	
	public BossEncounterAction bossEncounterAction;
	
	void OnDrawGizmos() {
		Gizmos.DrawIcon (transform.position, "BossNode.png", true);
	}
	
	void OnTriggerEnter(Collider col) {
        if(col.CompareTag("ProximityTrigger")) {
			bossEncounterAction.FireAction();
		}
	}
}
