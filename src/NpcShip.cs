/*
 * Tracks an NPC ship's hull and mirrors it as a percentage into the mission statistics and, when
 * enabled, onto a HUD life bar. MoveToCruisePosition tweens the ship to localCruisePosition over
 * twice movementTime and then starts AutoMove. AutoMove picks a random nearby point every eight
 * seconds and repeats while autoMove is true. Enemy ammo, damagers and collisions hurt the ship,
 * repair bot equipment heals it, and its death can end the mission after four seconds.
 */
using System.Collections;
using UnityEngine;

public class NpcShip : Destructible
{
	/// <summary>
	/// Taken from the starting hit points in Start; GetHullIntegrity divides by it.
	/// </summary>
	protected int maxHitPoint;

	public Color lifeBarColor = Color.red;

	public bool displayLifeBar;

	public GameObject lifeBarHudPrefab;

	public bool endMissionIfDestroyed;

	protected LifeBarHUD lbHud;

	public float horizontalMovementRange = 20f;

	public float verticalMovementRange = 20f;

	public Vector3 localCruisePosition = Vector3.zero;

	protected float movementTime = 5f;

	protected bool autoMove;

	protected WaitForSeconds waitTime = new WaitForSeconds(8f);

	protected virtual void Start()
	{
		// Set before the first integrity report, so that report reads 100 for any positive
		// starting value.
		maxHitPoint = currentHitPoint;
		LevelController.Instance.GetMissionStatistic().NpcShipHullIntegrity = GetHullIntegrity();
		if (displayLifeBar)
		{
			lbHud = HUDController.Instance.AttachLifeBar(lifeBarHudPrefab, true);
			lbHud.lifeBarColor = lifeBarColor;
			lbHud.DisplayHUD(true, false);
			HUDController.Instance.UpdateLifeBarStatus(lbHud, mobName, currentHitPoint, maxHitPoint, 0f, 0f);
		}
	}

	public virtual void MoveToCruisePosition()
	{
		StartCoroutine(MoveToCruisePositionRoutine());
	}

	protected virtual IEnumerator MoveToCruisePositionRoutine()
	{
		MoveTo(movementTime * 2f, localCruisePosition);
		yield return new WaitForSeconds(movementTime * 2f);
		StartCoroutine(AutoMove());
	}

	protected virtual void MoveTo(float moveTime, Vector3 newPosition, bool isRelative = true, bool lookAt = false)
	{
		if (isRelative)
		{
			base.transform.localPositionTo(moveTime, newPosition);
		}
		else
		{
			base.transform.positionTo(moveTime, newPosition);
		}
	}

	protected virtual IEnumerator AutoMove()
	{
		// The offset is random within ±horizontalMovementRange on x and from 0 to
		// verticalMovementRange on z, with y unchanged; with the default ranges of 20, (-7, 0, 12)
		// is one possible result.
		Vector3 newPosition = localCruisePosition + new Vector3(Random.Range(0f - horizontalMovementRange, horizontalMovementRange), 0f, Random.Range(0f, verticalMovementRange));
		MoveTo(movementTime, newPosition);
		// autoMove is read after the wait, so clearing it stops the loop after the current
		// eight-second cycle.
		yield return waitTime;
		if (autoMove)
		{
			StartCoroutine(AutoMove());
		}
	}

	protected override void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("EnemyAmmo"))
		{
			OnAmmoHit(col);
			return;
		}
		if (col.CompareTag("EnemyDamager"))
		{
			OnDamagerHit(col);
			return;
		}
		if (col.CompareTag("Enemy") || col.CompareTag("Player"))
		{
			OnDestructibleCollision(col);
			return;
		}
		// Other tags are ignored, and equipment repairs only when it reports the RepairBots type.
		if (!col.CompareTag("Equipment"))
		{
			return;
		}
		Equipment component = col.gameObject.GetComponent<Equipment>();
		if (component.Get() == Equipment.EquipmentType.RepairBots)
		{
			RepairBots component2 = col.gameObject.GetComponent<RepairBots>();
			Repair(component2.repairPoints);
		}
	}

	protected override void TakeDamage(int damage, string damagerName)
	{
		base.TakeDamage(damage, damagerName);
		LevelController.Instance.GetMissionStatistic().NpcShipHullIntegrity = GetHullIntegrity();
		if (displayLifeBar)
		{
			HUDController.Instance.UpdateLifeBarStatus(lbHud, mobName, currentHitPoint, maxHitPoint, 0f, 0f);
		}
	}

	protected override void Die(string damagerName)
	{
		if (IsAlive())
		{
			isAlive = false;
			ActivateDestructionFX();
			HUDController.Instance.DetachLifeBar(lbHud);
			Object.Destroy(base.gameObject);
			if (endMissionIfDestroyed)
			{
				LevelController.Instance.DelayedMissionEnd(4f);
			}
		}
	}

	protected float GetHullIntegrity()
	{
		// Integer percentage before conversion to float: 37 of 120 gives 3700 / 120 = 30.
		return currentHitPoint * 100 / maxHitPoint;
	}

	public virtual void Repair(int repairPoints)
	{
		int num = currentHitPoint + repairPoints;
		if (num > maxHitPoint)
		{
			currentHitPoint = maxHitPoint;
		}
		else
		{
			currentHitPoint = num;
		}
		if (displayLifeBar)
		{
			lbHud.UpdateValue(mobName, currentHitPoint, maxHitPoint, 0f, 0f);
		}
	}
}
