/*
 * Makes a boss that calls its launch gate with a zero argument every frame while in the Engaged,
 * AbouToDie or Overloaded fight modes. On death it fires the destruction node, then hands off to
 * the destruction controller, or destroys itself when there is none.
 */
using UnityEngine;

public class PyramidLaunchBase : Boss
{
	public LaunchGateController launchGate;

	public TimeKeeperNodeController destructionEventNode;

	protected override void Update()
	{
		base.Update();
		switch (fightMode)
		{
		case FightMode.Engaged:
			Launch();
			break;
		case FightMode.AbouToDie:
			Launch();
			break;
		case FightMode.Overloaded:
			Launch();
			break;
		}
	}

	public override void EngageCombat()
	{
		base.EngageCombat();
	}

	private void Launch()
	{
		launchGate.Launch(0f);
	}

	protected override void Die(string damagerName)
	{
		base.Die(damagerName);
		destructionEventNode.FireNode();
		if ((bool)destructionController)
		{
			destructionController.StartDestruction();
		}
		else
		{
			Object.Destroy(base.gameObject);
		}
	}
}
