using UnityEngine;
using System.Collections;

/// <summary>
/// Screen effects: camera shake and blinking objects.
/// </summary>
public class VisualFXUtil : MonoBehaviour {

	public static VisualFXUtil Instance;

	/// <summary>
	/// World units of camera offset per unit of shake strength.
	/// </summary>
	public float shakeAmplitude = 0.1f;
	private const float BLINK_INTERVAL = 0.1f;

	private float shakeTimeLeft;
	private float shakeStrength;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Shakes Camera.main's local position for time seconds, then puts it back. A shake asked while
	/// one runs extends it (longest time, strongest strength) instead of starting another.
	/// </summary>
	public void ShakeCamera(float time, float strength) {
		if (shakeTimeLeft > 0f) {
			shakeTimeLeft = Mathf.Max(shakeTimeLeft, time);
			shakeStrength = Mathf.Max(shakeStrength, strength);
		} else {
			shakeTimeLeft = time;
			shakeStrength = strength;
			StartCoroutine(Shake(Camera.main.transform));
		}
	}

	private IEnumerator Shake(Transform cameraTransform) {
		Vector3 originalPosition = cameraTransform.localPosition;
		while (shakeTimeLeft > 0f && cameraTransform) {
			Vector3 offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
			cameraTransform.localPosition = originalPosition + offset * shakeStrength * shakeAmplitude;
			shakeTimeLeft -= Time.deltaTime;
			yield return null;
		}
		shakeTimeLeft = 0f;
		if (cameraTransform) {
			cameraTransform.localPosition = originalPosition;
		}
	}

	/// <summary>
	/// Toggles the object's renderers every BLINK_INTERVAL for the given seconds, ending visible.
	/// </summary>
	public static IEnumerator Blink(float seconds, GameObject go) {
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
		bool visible = true;
		for (float elapsed = 0f; elapsed < seconds && go; elapsed += BLINK_INTERVAL) {
			visible = !visible;
			SetRenderersEnabled(renderers, visible);
			yield return new WaitForSeconds(BLINK_INTERVAL);
		}
		SetRenderersEnabled(renderers, true);
	}

	private static void SetRenderersEnabled(Renderer[] renderers, bool enabled) {
		foreach (Renderer r in renderers) {
			if (r) {
				r.enabled = enabled;
			}
		}
	}
}
