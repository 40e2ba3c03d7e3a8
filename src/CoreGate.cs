/*
 * Spins the gate about its local z axis and cycles the core every 6 seconds: collider and
 * particles on for 4 seconds, then off for 2.
 */
using UnityEngine;

public class CoreGate : MonoBehaviour {

	public GameObject core;
	Transform cachedTransform;

	public ParticleSystem energizingFx;
	public float rotationSpeed = 1;
	Vector3 basicRotationVect = new Vector3(0, 0, 1);

	void Awake() {
		cachedTransform = transform;
	}

	// Use this for initialization
	void Start () {
		TurnOff ();
		InvokeRepeating ("TurnOn", 0, 6);
	}
	
	// Update is called once per frame
	void Update () {
		// Scaling by deltaTime makes rotationSpeed degrees per second, whatever the frame rate.
		cachedTransform.Rotate(basicRotationVect * rotationSpeed * Time.deltaTime);
	}
	private void TurnOn() {
		core.collider.enabled = true;
		energizingFx.Play();
		Invoke ("TurnOff", 4);
	}

	private void TurnOff() {
		energizingFx.Stop();
		core.collider.enabled = false;
	}
}
