/*
 * On ProximityTrigger entry or a direct FireNode call, fires the success time keeper node if the
 * level's main objective is met, and the failure node otherwise.
 */
using UnityEngine;

public class MissionObjectivesChoiceNodeController : MonoBehaviour {
	
	public TimeKeeperNodeController failureController;
	public TimeKeeperNodeController successController;
	
	void OnDrawGizmos() {
		Gizmos.DrawIcon (transform.position, "MissionObjectiveNode.png", true);
	}
	
	void OnTriggerEnter(Collider col) {
		if(col.CompareTag("ProximityTrigger")) {
			FireNode();
		}
	}
	
	public void FireNode() {
		if(LevelController.Instance.GetMissionObjectives().HasAccomplishedMainObjective()) {
			this.successController.FireNode();
		} else {
			this.failureController.FireNode();
		}
	}
}
