/*
 * Marks a spot where the game speed changes: each time the proximity trigger enters, it fires its
 * MissionSpeedAction, and in the editor it draws an icon that matches the speed applied.
 */
using UnityEngine;

public class SpeedNodeController : MonoBehaviour {

	public MissionSpeedAction missionSpeedAction;

	private void OnDrawGizmos() {
		// Any speed not listed here draws no icon.
		switch (missionSpeedAction.speedToApply) {
		case GameBoxMovement.GameSpeed.Normal:
			Gizmos.DrawIcon(transform.position, "NormalSpeedNode.png", true);
			break;
		case GameBoxMovement.GameSpeed.Double:
			Gizmos.DrawIcon(transform.position, "DoubleSpeedNode.png", true);
			break;
		case GameBoxMovement.GameSpeed.Half:
			Gizmos.DrawIcon(transform.position, "HalfSpeedNode.png", true);
			break;
		case GameBoxMovement.GameSpeed.Quarter:
			Gizmos.DrawIcon(transform.position, "QuarterSpeedNode.png", true);
			break;
		case GameBoxMovement.GameSpeed.Stop:
			Gizmos.DrawIcon(transform.position, "StopNode.png", true);
			break;
		case GameBoxMovement.GameSpeed.Triple:
			Gizmos.DrawIcon(transform.position, "TripleSpeedNode.png", true);
			break;
		}
	}

	private void OnTriggerEnter(Collider col) {
		// There is no activation flag, so the action fires on every entry.
		if (col.CompareTag("ProximityTrigger")) {
			missionSpeedAction.FireAction();
		}
	}
}
