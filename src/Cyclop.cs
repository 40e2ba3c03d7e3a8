using UnityEngine;

/// <summary>
/// The craft launched from the Oblivion launch gate, which hands it its destruction effect and the
/// event node fired when it is destroyed.
/// </summary>
public class Cyclop : Boss
{
	public TimeKeeperNodeController destructionEventNode;

	protected override void Die(string damagerName)
	{
		if (!isAlive)
		{
			return;
		}
		base.Die(damagerName);
		if (destructionEventNode)
		{
			destructionEventNode.FireNode();
		}
		Go.killAllTweensWithTarget(transform);
		if (destructionController)
		{
			destructionController.StartDestruction();
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
