/*
 * Shows a level-end icon and fires the mission end action on every ProximityTrigger entry, with no
 * once-only guard.
 */
using UnityEngine;

public class EndNodeController : MonoBehaviour {
	
	public MissionEndAction missionEndAction;
	
	void OnDrawGizmos() {
		Gizmos.DrawIcon (transform.position, "LevelEnd.png", true);
	}
	
	void OnTriggerEnter(Collider col) {
        if (col.CompareTag("ProximityTrigger"))
        {
			missionEndAction.FireAction();	
		}
	}
}
