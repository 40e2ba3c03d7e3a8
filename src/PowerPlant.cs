/*
 * Runs a boss plant's death. Its running effects stop and the base boss death runs. Then its
 * ragdoll parts detach and activate, a shockwave spawns, the fight event node is removed and the
 * destruction node fired, enemy ships are cleared, and the object is destroyed.
 */
using UnityEngine;

public class PowerPlant : Boss
{
	public GameObject fxPod;

	public GameObject shockwavePrefab;

	public GameObject fightEventNode;

	public MissionObjectivesChoiceNodeController destructionEventNode;

	public Animation structureAnimation;

	private RagdollPart[] ragdollParts;

	protected override void Start()
	{
		ragdollParts = GetComponentsInChildren<RagdollPart>();
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
		switch (fightMode)
		{
		case FightMode.Engaged:
			break;
		case FightMode.AbouToDie:
			break;
		case FightMode.Overloaded:
			break;
		}
	}

	protected override void Die(string damagerName)
	{
		StopRunningFXs();
		base.Die(damagerName);
		ActivateRagdoll();
		Object.Instantiate(shockwavePrefab, base.transform.position, base.transform.rotation);
		if ((bool)fightEventNode)
		{
			Object.Destroy(fightEventNode.gameObject);
		}
		destructionEventNode.FireNode();
		DestroyEnemyShips();
		Object.Destroy(base.gameObject);
	}

	protected virtual void ActivateRagdoll()
	{
		// Children are untagged, then detached so that destroying this object leaves them in
		// place, and then each ragdoll part is activated.
		Util.UntagChildren(base.transform);
		if (ragdollParts != null)
		{
			base.transform.DetachChildren();
			for (int i = 0; i < ragdollParts.Length; i++)
			{
				ragdollParts[i].ActivatePart();
			}
		}
	}

	private void StopRunningFXs()
	{
		structureAnimation.Stop();
		Object.Destroy(fxPod);
	}
}
