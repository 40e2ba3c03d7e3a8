/*
 * Reaching the level finish counts as both the main objective and mission completion.
 */
using UnityEngine;

public class BasicSurvivalObjective : MissionObjectivesController {
	
	/// <summary>
	/// Subclasses override only the main objective, but completion still also needs the finish
	/// reached.
	/// </summary>
	public override bool IsMissionComplete() {
		if(LevelController.Instance.HasReachedFinish && HasAccomplishedMainObjective()) {			
			return true;
		} else {
			return false;
		}
	}
	
	public override bool HasAccomplishedMainObjective() {
		if(LevelController.Instance.HasReachedFinish) {
			return true;
		} else {
			return false;
		}
	}
}
