/*
 * Keeps the player drone's hit points. Trigger contacts are sorted by tag into ammo, damager,
 * collision or terrain hits. Damage and repairs are pushed to the HUD life display. Death records
 * the energy status, destroys the drone and tells the level that the link is lost.
 */
using UnityEngine;

public class Drone : Destructible
{
	public AudioClip collisionSoundFx;

	public int maxHitPoint = 100;

	private void Start()
	{
		currentHitPoint = maxHitPoint;
		HUDController.Instance.UpdateDroneLife(currentHitPoint, maxHitPoint);
	}

	protected override void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("EnemyAmmo"))
		{
			OnAmmoHit(col);
		}
		else if (col.CompareTag("EnemyDamager"))
		{
			VisualFXUtil.Instance.ShakeCamera(0.5f, 2f);
			OnDamagerHit(col);
		}
		else if (col.CompareTag("Enemy") || col.CompareTag("NPC"))
		{
			Messenger.Broadcast("Drone Collision Damaged");
			VisualFXUtil.Instance.ShakeCamera(0.5f, 2.5f);
			SoundManager.PlaySFX(collisionSoundFx);
			OnDestructibleCollision(col);
		}
		else if (col.CompareTag("Terrain"))
		{
			// Terrain contact kills the drone outright, whatever its hit points.
			Messenger.Broadcast("Drone Collision Damaged");
			VisualFXUtil.Instance.ShakeCamera(1f, 5f);
			Die("Terrain");
		}
	}

	protected override void TakeDamage(int damage, string damagerName)
	{
		// Certain damager names set mission statistic flags before the damage is applied.
		if (damagerName == "DMG-ALIEN-RAYGUN-SHOCKWAVE")
		{
			LevelController.Instance.GetMissionStatistic().TookRayGunDamage = true;
		}
		if (damagerName == "DMG-GRID-RAY")
		{
			LevelController.Instance.GetMissionStatistic().TookGridRayDamage = true;
		}
		base.TakeDamage(damage, damagerName);
		HUDController.Instance.UpdateDroneLife(currentHitPoint, maxHitPoint);
	}

	protected override void Die(string damagerName)
	{
		// The IsAlive guard makes any later Die call do nothing.
		if (IsAlive())
		{
			isAlive = false;
			ActivateDestructionFX();
			Messenger.Broadcast("Drone Destroyed");
			DroneSpawnController.Instance.RecordEnergyStatus(base.gameObject);
			Object.Destroy(base.gameObject);
			LevelController.Instance.InformDroneLinkLost();
		}
	}

	public virtual void Repair(int repairPoints)
	{
		// Repairs are capped: 90 + 30 with a maximum of 100 gives 100.
		int num = currentHitPoint + repairPoints;
		if (num > maxHitPoint)
		{
			currentHitPoint = maxHitPoint;
		}
		else
		{
			currentHitPoint = num;
		}
		HUDController.Instance.UpdateDroneLife(currentHitPoint, maxHitPoint);
	}
}
