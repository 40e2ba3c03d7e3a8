/*
 * Makes a battleship whose movement-mode evaluation does nothing. On death it removes its fight
 * event node, fires the destruction node when set and destroys itself.
 */
using UnityEngine;

public class Scorpion : Battleship
{
	public TimeKeeperNodeController fightEventNode;

	public TimeKeeperNodeController destructionEventNode;

	public override void EvaluateMovementMode()
	{
	}

	protected override void Die(string damagerName)
	{
		base.Die(damagerName);
		if ((bool)fightEventNode)
		{
			Object.Destroy(fightEventNode.gameObject);
		}
		if ((bool)destructionEventNode)
		{
			destructionEventNode.FireNode();
		}
		Object.Destroy(base.gameObject);
	}
}
