/// <summary>
/// Camera settings for one screen aspect ratio (see CameraUtil).
/// </summary>
[System.Serializable]
public class CameraConfig {
	public float aspect;
	/// <summary>
	/// How far the play area's sides reach beyond the screen edges
	/// (BoundariesController.sideOffset).
	/// </summary>
	public float maxMovement;

	public CameraConfig(float aspect, float maxMovement) {
		this.aspect = aspect;
		this.maxMovement = maxMovement;
	}
}
