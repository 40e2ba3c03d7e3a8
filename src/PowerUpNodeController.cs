/*
 * Fires the power-up action on ProximityTrigger entry, but only while a level controller exists
 * and reports a drone.
 */
using UnityEngine;

public class PowerUpNodeController : MonoBehaviour {

	public PowerUpAction powerUpAction;
	
	void OnDrawGizmos() {
		Gizmos.DrawIcon (transform.position, "PowerUpNode.png", true);
	}
	
	void OnTriggerEnter(Collider col) {
        if (col.CompareTag("ProximityTrigger") && LevelController.Instance && LevelController.Instance.GetDrone()) {	
			powerUpAction.FireAction();
		}
	}
}
