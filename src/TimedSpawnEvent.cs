/*
 * Timed event that, once the current time reaches fireAt, binds its spawn action to the configured
 * node controller and then fires it a single time; later calls return false.
 */
using UnityEngine;

[System.Serializable]
public class TimedSpawnEvent : TimedEvent {

	public SpawnAction spawnAction;
	public SpawnNodeController spawnNodeController;


	public override bool Fire(float currentTime) {
		if(!fired && currentTime >= fireAt) {
			fired = true;
			BindActionToNode();
			spawnAction.FireAction();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Binds the SpawnAction to the appropriate SpawnNodeController.
	/// </summary>
	public void BindActionToNode() {
		spawnAction.SetNodeController(spawnNodeController);
	}
}
