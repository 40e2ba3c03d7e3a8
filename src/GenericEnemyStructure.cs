/*
 * On death, stops the structure's running animation and effects, then sets fire either at each
 * burning location or at the structure itself. After that the destruction controller takes over,
 * or the object is destroyed at once.
 */
using UnityEngine;

public class GenericEnemyStructure : EnemyDestructible
{
	public Animation runningAnimation;

	public GameObject runnningFxs;

	public GameObject burningFxPrefab;

	public Transform[] burningLocations;

	protected override void Die(string damagerName)
	{
		if ((bool)runningAnimation)
		{
			runningAnimation.Stop();
		}
		if ((bool)runnningFxs)
		{
			Object.Destroy(runnningFxs);
		}
		base.Die(damagerName);
		SetFire();
		if ((bool)destructionController)
		{
			destructionController.StartDestruction();
		}
		else
		{
			Object.Destroy(base.gameObject);
		}
	}

	protected virtual void SetFire()
	{
		if (!burningFxPrefab)
		{
			return;
		}
		// With no locations listed, a single fire spawns at the structure's own position and
		// rotation.
		if (burningLocations.Length > 0)
		{
			Transform[] array = burningLocations;
			foreach (Transform transform in array)
			{
				Object.Instantiate(burningFxPrefab, transform.position, transform.rotation);
				Object.Destroy(transform.gameObject);
			}
		}
		else
		{
			Object.Instantiate(burningFxPrefab, base.transform.position, base.transform.rotation);
		}
	}
}
