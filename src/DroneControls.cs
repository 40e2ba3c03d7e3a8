using UnityEngine;

/// <summary>
/// The player's input on the drone: the Horizontal/Vertical axes fly it across the play area (x and
/// z of the game box), scaled by the sensitivity setting and kept inside the play area's limits;
/// keys 1 to 3 fire the special weapon buttons.
/// </summary>
public class DroneControls : MonoBehaviour {

	/// <summary>
	/// Units per second at full axis with sensitivity 1.
	/// </summary>
	public float speed = 20f;

	void Update() {
		if (!LevelController.Instance.PlayerControlsEnabled || GameController.IsPaused()) {
			return;
		}

		float step = speed * Settings.Instance.GetSensitivity() * Time.deltaTime;
		Vector3 position = transform.position;
		Vector3 delta = Vector3.zero;

		// Each axis moves only when it keeps the drone inside the limits; a drone already outside
		// them moves freely. The game box is not rotated, so world and local offsets agree.
		float dx = Input.GetAxis("Horizontal") * step;
		if (dx != 0f && (BoundariesController.Instance.IsWithinHorizontalLimits(position + new Vector3(dx, 0f, 0f))
			|| !BoundariesController.Instance.IsWithinHorizontalLimits(position))) {
			delta.x = dx;
		}
		float dz = Input.GetAxis("Vertical") * step;
		if (dz != 0f && (BoundariesController.Instance.IsWithinVerticalLimits(position + new Vector3(0f, 0f, dz))
			|| !BoundariesController.Instance.IsWithinVerticalLimits(position))) {
			delta.z = dz;
		}
		transform.localPosition += delta;

		if (Input.GetKeyDown(KeyCode.Alpha1)) {
			HUDController.Instance.FireSpecialButton(0);
		}
		if (Input.GetKeyDown(KeyCode.Alpha2)) {
			HUDController.Instance.FireSpecialButton(1);
		}
		if (Input.GetKeyDown(KeyCode.Alpha3)) {
			HUDController.Instance.FireSpecialButton(2);
		}
	}
}
