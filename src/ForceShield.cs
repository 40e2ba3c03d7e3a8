/*
 * Runs the drone's shield. Activate refills its energy to maxEnergy and lets enemy ammo hit it.
 * Each hit is broadcast with the remaining and maximum energy, until the energy falls below 1 and
 * the shield announces its destruction and dies.
 */
using UnityEngine;

public class ForceShield : Destructible
{
	private bool activated;

	public int maxEnergy = 25;

	private void Update()
	{
		base.transform.Rotate(Vector3.right * Time.deltaTime * 10f);
		base.transform.Rotate(Vector3.up * Time.deltaTime * 10f);
	}

	protected override void OnTriggerEnter(Collider col)
	{
		// Hits count only from Activate until the shield dies; otherwise it ignores enemy ammo.
		if (activated && col.CompareTag("EnemyAmmo"))
		{
			OnAmmoHit(col);
		}
	}

	public void Activate()
	{
		currentHitPoint = maxEnergy;
		activated = true;
		isAlive = true;
		Messenger<int, int>.Broadcast("Drone Shield Activated", currentHitPoint, maxEnergy);
	}

	protected override void TakeDamage(int damage, string damagerName)
	{
		currentHitPoint -= damage;
		// 3 energy taking 5 damage leaves -2, which destroys the shield.
		if (currentHitPoint < 1)
		{
			Die(damagerName);
		}
		else
		{
			Messenger<int, int>.Broadcast("Drone Shield Hit", currentHitPoint, maxEnergy);
		}
		if (meshHighlights.Length > 0)
		{
			HighlightDestructible();
		}
	}

	protected override void Die(string damagerName)
	{
		activated = false;
		Messenger.Broadcast("Drone Shield Destruction");
		base.Die(damagerName);
	}
}
