using UnityEngine;

/// <summary>
/// Per-aspect-ratio camera settings.
/// </summary>
public class CameraUtil : MonoBehaviour {

	public static CameraUtil Instance;

	/// <summary>
	/// Narrower screens show less of the play area, so its sides reach further beyond the screen.
	/// </summary>
	public CameraConfig[] cameraConfigs = {
		new CameraConfig(4f / 3f, 7f),
		new CameraConfig(16f / 10f, 6f),
		new CameraConfig(16f / 9f, 5f)
	};

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// The config whose aspect is nearest to the given one.
	/// </summary>
	public CameraConfig GetCameraConfig(float aspect) {
		CameraConfig nearest = cameraConfigs[0];
		foreach (CameraConfig config in cameraConfigs) {
			if (Mathf.Abs(config.aspect - aspect) < Mathf.Abs(nearest.aspect - aspect)) {
				nearest = config;
			}
		}
		return nearest;
	}
}
