using UnityEngine;

/// <summary>
/// Moves the game box (camera rig, drone spawn point, proximity trigger) forward along +z; the
/// mission's nodes change its speed mode.
/// </summary>
public class GameBoxMovement : MonoBehaviour {

	public enum GameSpeed {
		Normal,
		Double,
		Half,
		Quarter,
		Stop,
		Triple
	}

	public static GameBoxMovement Instance;

	/// <summary>
	/// Units per second at Normal speed; the other modes scale it.
	/// </summary>
	public float normalSpeed = 5f;

	private GameSpeed movementSpeed = GameSpeed.Normal;
	private float speedFactor = 1f;

	public GameSpeed MovementSpeed {
		get { return movementSpeed; }
		set {
			movementSpeed = value;
			speedFactor = GetSpeedFactor(value);
		}
	}

	void Awake() {
		Instance = this;
	}

	void Update() {
		transform.position += Vector3.forward * normalSpeed * speedFactor * Time.deltaTime;
	}

	public void MoveAtNormalSpeed() {
		MovementSpeed = GameSpeed.Normal;
	}

	public void MoveAtDoubleSpeed() {
		MovementSpeed = GameSpeed.Double;
	}

	public void MoveAtHalfSpeed() {
		MovementSpeed = GameSpeed.Half;
	}

	public void MoveAtQuarterSpeed() {
		MovementSpeed = GameSpeed.Quarter;
	}

	public void MoveAtTripleSpeed() {
		MovementSpeed = GameSpeed.Triple;
	}

	public void Stop() {
		MovementSpeed = GameSpeed.Stop;
	}

	public float GetBoxHeight() {
		return transform.position.y;
	}

	private float GetSpeedFactor(GameSpeed speed) {
		switch (speed) {
			case GameSpeed.Double:
				return 2f;
			case GameSpeed.Half:
				return 0.5f;
			case GameSpeed.Quarter:
				return 0.25f;
			case GameSpeed.Stop:
				return 0f;
			case GameSpeed.Triple:
				return 3f;
			default:
				return 1f;
		}
	}
}
