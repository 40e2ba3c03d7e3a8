using UnityEngine;

/// <summary>
/// A rail gun mount of the launch gate. TurnOff stops its rail gun for good: a firing cycle
/// already running ends and no new one starts.
/// </summary>
public class RailCannon : MonoBehaviour {

	public RailGun railGun;

	void Awake() {
		if(!railGun) {
			railGun = GetComponentInChildren<RailGun>();
		}
	}

	public void TurnOff() {
		railGun.StopAutoFire();
		railGun.Deactivate(true);
	}
}
