/*
 * Exposes its scene instance so other code can set the playback speed of the attached particle
 * system.
 */
using UnityEngine;

public class ParticleShowerController : MonoBehaviour {

	public static ParticleShowerController Instance;
	
	void Awake () {
		Instance = this;
	}
	
	public void ChangeSpeed(float newSpeed) {
		particleSystem.playbackSpeed = newSpeed;
	}
}
