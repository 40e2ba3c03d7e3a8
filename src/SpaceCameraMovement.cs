/*
 * Rotates its object about its own negative right axis by rotationSpeed degrees per second. It
 * stops while the game is paused, and also between a Stop call and a Move call.
 */
using UnityEngine;

public class SpaceCameraMovement : MonoBehaviour {
	
	public static SpaceCameraMovement Instance;
	
	public float rotationSpeed = 1f;
	
	private bool manualStop = false;
	
	void Awake () {
		Instance = this;
	}
	
	void Update () {
		if(!manualStop && !GameController.IsPaused()) {
			transform.Rotate(-Vector3.right * Time.deltaTime * rotationSpeed, Space.Self);
		}
	}
	
	public void Stop() {
		manualStop = true;
	}
	
	public void Move() {
		manualStop = false;
	}
}
