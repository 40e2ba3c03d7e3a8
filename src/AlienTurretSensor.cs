using UnityEngine;

/// <summary>
/// The DefenseTurret's sensor: a player that enters its sphere is reported with
/// ReportTargetDetection, one that leaves with ReportTargetLost, to the turret above it.
/// </summary>
public class AlienTurretSensor : Sensor {

	void Awake() {
		// The receiver is the nearest DefenseTurret up the hierarchy, unless one is set.
		Transform t = transform;
		while(!receiver && t) {
			if(t.GetComponent<DefenseTurret>()) {
				receiver = t.gameObject;
			}
			t = t.parent;
		}

		if(tagsDetected == null || tagsDetected.Length == 0) {
			tagsDetected = new string[] { "Player" };
		}
		onDetectionEnter = "ReportTargetDetection";
		onDetectionExit = "ReportTargetLost";
	}
}
