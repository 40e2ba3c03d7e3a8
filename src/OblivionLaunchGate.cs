/*
 * A boss whose overload or death launches the Cyclop through its gate once. It then hands the
 * Cyclop the destruction effect and event node, and turns off both rail cannons.
 */
using UnityEngine;

public class OblivionLaunchGate : Boss {
	public LaunchGateController cyclopLaunchGate;
	public GameObject cyclopDestructionFx;
	public RailCannon leftRailCannon;
	public RailCannon rightRailCannon;
	public TimeKeeperNodeController destructionEventNode;
	/// <summary>
	/// Guards LaunchCyclop, which Update calls every frame while overloaded and Die calls again.
	/// </summary>
	private bool hasCyclopLaunched;

	#region Unity callbacks
	protected override void Update () {
		base.Update ();
		switch( fightMode ) {
		case FightMode.Engaged:
			break;
		case FightMode.AbouToDie:
			break;
		case FightMode.Overloaded:
			LaunchCyclop();
			break;
		}
	}
	#endregion
	
	#region Engagement
	public override void EngageCombat() {
		base.EngageCombat();
	}

	private void LaunchCyclop() {
		if( !hasCyclopLaunched ) {
			hasCyclopLaunched = true;
			cyclopLaunchGate.Launch(0);
			// Finds an active Cyclop in the scene. If none is found, the launch and the turret
			// shutdown still happen.
			Cyclop cyclop = FindObjectOfType(typeof(Cyclop)) as Cyclop;
			if( cyclop != null ) {
				cyclop.destructionFX = cyclopDestructionFx;
				cyclop.destructionEventNode = destructionEventNode;
			}
			TurnOffTurrets();
		}
	}
	#endregion

	#region Specialized death
	protected override void Die(string damagerName) {
		base.Die (damagerName);
		LaunchCyclop();
		Destroy(gameObject);
	}

	private void TurnOffTurrets() {
		// Unity's bool test also skips cannons that have already been destroyed.
		if( leftRailCannon )
			leftRailCannon.TurnOff();
		if( rightRailCannon )
			rightRailCannon.TurnOff();
	}
	#endregion
}
