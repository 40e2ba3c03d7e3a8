using UnityEngine;

/// <summary>
/// A destructible piece of a bigger one (mainDestructible), e.g. the Oblivion core and its shields.
/// It is removed when destroyed, through its destructionController when it has one.
/// </summary>
public class DestructiblePart : EnemyDestructible
{
	public Destructible mainDestructible;

	protected override void Die(string damagerName)
	{
		if (!isAlive)
		{
			return;
		}
		base.Die(damagerName);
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
