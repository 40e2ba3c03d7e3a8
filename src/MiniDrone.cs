/*
 * Gives a mini drone its starting hit points and routes trigger contacts by tag to ammo, damager,
 * collision or terrain handling. On death it tells the launcher set by Link and then destroys
 * itself.
 */
using UnityEngine;

public class MiniDrone : Destructible
{
	protected MiniDroneLauncher launcher;

	public int maxHitPoint = 20;

	private void Start()
	{
		currentHitPoint = maxHitPoint;
	}

	protected override void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("EnemyAmmo"))
		{
			OnAmmoHit(col);
		}
		else if (col.CompareTag("EnemyDamager"))
		{
			OnDamagerHit(col);
		}
		else if (col.CompareTag("Enemy"))
		{
			OnDestructibleCollision(col);
		}
		else if (col.CompareTag("Terrain"))
		{
			Die("Terrain");
		}
	}

	/// <summary>
	/// Must run before the drone can die, because Die calls the launcher stored here.
	/// </summary>
	public void Link(Transform pod, MiniDroneLauncher launcher)
	{
		base.transform.parent = pod;
		this.launcher = launcher;
	}

	protected override void Die(string damagerName)
	{
		if (IsAlive())
		{
			isAlive = false;
			ActivateDestructionFX();
			launcher.InformMiniDroneDestroyed();
			Object.Destroy(base.gameObject);
		}
	}
}
