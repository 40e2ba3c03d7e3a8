/*
 * Makes a battleship that moves by passing its movement mode as an integer. Its death ends the
 * mission after six seconds unless InformLandingPointReached ran first; in that case it removes
 * the fight event node and fires the destruction node instead.
 */
using UnityEngine;

public class Splitter : Battleship
{
	public TimeKeeperNodeController fightEventNode;

	public TimeKeeperNodeController destructionEventNode;

	private bool failMissionIfDestroyed = true;

	public void InformLandingPointReached()
	{
		failMissionIfDestroyed = false;
		LevelController.Instance.GetMissionStatistic().NpcShipHullIntegrity = GetHullIntegrity();
	}

	public override void EvaluateMovementMode()
	{
		battleShipMovement.Move((int)movementMode);
	}

	protected override void Die(string damagerName)
	{
		base.Die(damagerName);
		if (failMissionIfDestroyed)
		{
			LevelController.Instance.DelayedMissionEnd(6f);
		}
		else
		{
			if ((bool)fightEventNode)
			{
				Object.Destroy(fightEventNode.gameObject);
			}
			destructionEventNode.FireNode();
		}
		Object.Destroy(base.gameObject);
	}
}
