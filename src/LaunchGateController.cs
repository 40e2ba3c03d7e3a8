using UnityEngine;

/// <summary>
/// A boss's launch gate. Its SpawnNodeController (set not to trigger) holds the ship that waits at
/// the gate; with a LaunchNodeController beside it, each spawn flies out along the launch
/// waypoints. Launch is called every frame by some bosses, so it launches at most once per
/// launchInterval.
/// </summary>
[RequireComponent(typeof(SpawnNodeController))]
public class LaunchGateController : MonoBehaviour {

	public float launchInterval = 10f;

	protected SpawnNodeController spawnNode;
	protected float nextLaunchTime;

	void Awake() {
		spawnNode = GetComponent<SpawnNodeController>();
	}

	/// <summary>
	/// time is the delay before the ship leaves; 0 launches it now, so it is in the scene when
	/// this returns.
	/// </summary>
	public void Launch(float time) {
		if(Time.time < nextLaunchTime) {
			return;
		}
		nextLaunchTime = Time.time + time + launchInterval;

		if(time > 0f) {
			Invoke("LaunchShip", time);
		} else {
			LaunchShip();
		}
	}

	void LaunchShip() {
		spawnNode.Spawn();
	}
}
