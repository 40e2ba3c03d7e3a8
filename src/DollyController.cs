using UnityEngine;
using System.Collections;

// Control the camera moving up and down
// Public functions are called from other scripts
public class DollyController : MonoBehaviour {

	// Static instance for faster access
	public static DollyController Instance;
	private Transform cachedTransform;
	public float speed = 10f;

	private void Awake() {
		cachedTransform = transform;
		// The last instance to wake replaces any earlier one.
		Instance = this;
	}

	public void DollyOut(float targetHight) {
		// Earlier routines keep running, so overlapping calls all move the camera each frame.
		StartCoroutine(DollyOutRoutine(targetHight));
	}

	// Move camera to go higher, Coroutine is stoped when the desired height is reached
	private IEnumerator DollyOutRoutine(float targetHight) {
		while (cachedTransform.localPosition.y < targetHight) {
			// Speed is units per second: 10 at 60 fps moves about 0.17 per frame.
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, 
			                                            cachedTransform.localPosition.y + Time.deltaTime * speed,
			                                            cachedTransform.localPosition.z);
			yield return null;
		}
		// The last frame usually overshoots, so this snaps y to the target. If the camera already
		// starts above it, the loop never runs and this jumps straight there.
		cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, targetHight, cachedTransform.localPosition.z);
	}

	public void DollyIn(float targetHight) {
		StartCoroutine(DollyInRoutine(targetHight));
	}

	// Move camera to go lower, Coroutine is stoped when the desired height is reached
	private IEnumerator DollyInRoutine(float targetHight) {
		while (cachedTransform.localPosition.y > targetHight) {
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, 
			                                            cachedTransform.localPosition.y - Time.deltaTime * speed,
			                                            cachedTransform.localPosition.z);
			yield return null;
		}
		cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, targetHight, cachedTransform.localPosition.z);
	}
}
