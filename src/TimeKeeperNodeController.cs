/*
 * Starts the inherited timer the first time the proximity trigger enters, or whenever FireNode is
 * called directly.
 */
using UnityEngine;

public class TimeKeeperNodeController : TimeKeeperController {

	protected bool activated = false;

	private void Awake() {
		isTrigger = true;
	}

	private void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "TimeNode.png", true);
	}

	private void OnTriggerEnter(Collider col) {
		if (!activated && col.CompareTag("ProximityTrigger")) {
			FireNode();
		}
	}

	public void FireNode() {
		// The flag blocks later trigger entries, but direct calls to FireNode still call
		// StartTimer again.
		activated = true;
		StartTimer();
	}
}
