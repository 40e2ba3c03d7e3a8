/*
 * Gives a space object a random rotation at start and lets enemy ammo damage it on top of the base
 * trigger handling. Kills are recorded with name, score and type only, and the object is destroyed
 * 0.2 seconds after dying.
 */
using UnityEngine;

public class SpaceObject : EnemyDestructible
{
	protected override void Start()
	{
		base.Start();
		base.transform.rotation = Random.rotation;
	}

	protected override void OnTriggerEnter(Collider col)
	{
		base.OnTriggerEnter(col);
		if (col.CompareTag("EnemyAmmo"))
		{
			OnAmmoHit(col);
		}
	}

	protected override void Die(string damagerName)
	{
		base.Die(damagerName);
		Object.Destroy(base.gameObject, 0.2f);
	}

	protected override void RegisterKillStatistic(string damagerName)
	{
		LevelController.Instance.InformEnemyKill(mobName, scoreValue, mobType);
	}
}
