/*
 * Writes each game event as one Debug.Log line, with the mission name in brackets.
 */
using UnityEngine;

/// <summary>
/// Game analytics events, written to the log one line per event.
/// </summary>
public static class Analytics {

	public static void MissionStarted(string missionName) {
		Debug.Log("Analytics: Mission Started [" + missionName + "]");
	}

	public static void MissionEnded(string missionName, bool isMissionComplete, MissionOverReason.Reason reason) {
		Debug.Log("Analytics: Mission Ended [" + missionName + "] complete: " + isMissionComplete + ", reason: " + reason);
	}

	public static void DroneDestoyed(string missionName, float missionElapsedTime, Vector3 gameBoxPosition) {
		// "f1" keeps one decimal, e.g. 12.345 prints as 12.3.
		Debug.Log("Analytics: Drone Destroyed [" + missionName + "] at " + missionElapsedTime.ToString("f1") + " s, game box at " + gameBoxPosition);
	}
}
