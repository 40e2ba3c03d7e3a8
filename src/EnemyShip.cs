/*
 * Runs an enemy ship's combat state. From OnEnable, DoChecks runs every half second: it first
 * tests whether the drone lies inside a 160-degree cone ahead, then switches between Attacking and
 * Defending. The matching animator routine starts only when the state changes. Launch sets
 * Launching, which freezes those switches, deactivates the weapons for the launch time and then
 * leaves the ship Idle, after which the checks resume. The ship kills its tweens and destroys
 * itself after autoDestructTimer seconds.
 */
using System.Collections;
using UnityEngine;

public class EnemyShip : EnemyDestructible
{
	public enum CombatMode
	{
		Attacking = 0,
		Defending = 1,
		Launching = 2,
		Idle = 3
	}

	public enum TargetVisibility
	{
		OutOfSight = 0,
		InLineOfSight = 1
	}

	public enum LateralMovement
	{
		Left = 0,
		Right = 1,
		Neutral = 2
	}

	public TargetVisibility TargetDetectionState;

	public CombatMode CombatState = CombatMode.Defending;

	public LateralMovement LateralMovementState = LateralMovement.Neutral;

	protected Transform cachedTransform;

	protected EnemyShipAnimator shipAnimator;

	protected AdvancedWeapon[] weapons;

	public float autoDestructTimer = 10f;

	/// <summary>
	/// Seconds between DoChecks calls; it is read only when OnEnable starts the repeat.
	/// </summary>
	protected float checkFrequency = 0.5f;

	protected override void Awake()
	{
		base.Awake();
		cachedTransform = base.transform;
		shipAnimator = GetComponent<EnemyShipAnimator>();
		weapons = GetComponentsInChildren<AdvancedWeapon>();
	}

	protected override void Start()
	{
		base.Start();
		Invoke("AutoDestruct", autoDestructTimer);
	}

	private void OnEnable()
	{
		InvokeRepeating("DoChecks", 0f, checkFrequency);
	}

	protected override void Die(string damagerName)
	{
		base.Die(damagerName);
		Go.killAllTweensWithTarget(base.transform);
		Object.Destroy(base.gameObject);
	}

	protected virtual void AutoDestruct()
	{
		Go.killAllTweensWithTarget(base.transform);
		Object.Destroy(base.gameObject);
	}

	protected void DoChecks()
	{
		CheckFieldOfView();
		CheckCombatMode();
	}

	public virtual void CheckFieldOfView()
	{
		Vector3 dronePosition = LevelController.Instance.GetDronePosition();
		float num = 160f;
		// Half-angle of the cone: a drone 70 degrees off the nose is in sight, and one at 85
		// degrees is not.
		float num2 = num * 0.5f;
		Vector3 to = dronePosition - cachedTransform.position;
		float num3 = Vector3.Angle(cachedTransform.forward, to);
		if (num3 <= num2)
		{
			TargetDetectionState = TargetVisibility.InLineOfSight;
		}
		else
		{
			TargetDetectionState = TargetVisibility.OutOfSight;
		}
	}

	public virtual void CheckCombatMode()
	{
		// While launching, changes in visibility leave the combat state alone.
		if (CombatState == CombatMode.Launching)
		{
			return;
		}
		if (TargetDetectionState == TargetVisibility.InLineOfSight)
		{
			// The animator is called only on a change, so repeated in-sight checks do not restart
			// the attack.
			if (CombatState != CombatMode.Attacking)
			{
				CombatState = CombatMode.Attacking;
				if ((bool)shipAnimator)
				{
					shipAnimator.StartAttack();
				}
			}
		}
		else if (TargetDetectionState == TargetVisibility.OutOfSight && CombatState != CombatMode.Defending)
		{
			CombatState = CombatMode.Defending;
			if ((bool)shipAnimator)
			{
				shipAnimator.StartDefense();
			}
		}
	}

	public virtual void Launch(float launchTime)
	{
		StartCoroutine(LaunchRoutine(launchTime));
	}

	protected virtual IEnumerator LaunchRoutine(float launchTime)
	{
		CombatState = CombatMode.Launching;
		shipAnimator.StartIdle();
		shipAnimator.ActivateTrail(true);
		AdvancedWeapon[] array = weapons;
		foreach (AdvancedWeapon weapon in array)
		{
			weapon.Deactivate(launchTime);
		}
		yield return new WaitForSeconds(launchTime);
		shipAnimator.ActivateTrail(false);
		CombatState = CombatMode.Idle;
	}
}
