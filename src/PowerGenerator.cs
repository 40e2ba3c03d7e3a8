/*
 * On death, removes every child particle system before the base death and then destroys the
 * generator. The destruction effect spawns five units along world x from the generator.
 */
using UnityEngine;

public class PowerGenerator : EnemyDestructible
{
	protected override void Die(string damagerName)
	{
		ParticleSystem[] componentsInChildren = GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Object.Destroy(componentsInChildren[i].gameObject);
		}
		base.Die(damagerName);
		Object.Destroy(base.gameObject);
	}

	protected override void ActivateDestructionFX()
	{
		destructionObject = Object.Instantiate(destructionFX, base.transform.position + new Vector3(5f, 0f, 0f), base.transform.rotation) as GameObject;
	}
}
