/*
 * Opens, aims and fires a turret while tracked targets remain, and closes it when none are left.
 * ReportTargetDetection and ReportTargetLost add or drop entries in targets and call Deploy or
 * Undeploy. Those start coroutines that step status through Deploying, Deployed, Undeploying and
 * Undeployed while the tower animations play. Each coroutine first waits for the opposite rest
 * state, so a deploy asked for during a close runs once the close ends. Update aims the gun only
 * while opening or open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DefenseTurret : EnemyDestructible
{
	public enum DeployStatus
	{
		Undeployed = 0,
		Deploying = 1,
		Deployed = 2,
		Undeploying = 3
	}

	protected DeployStatus status;

	public Transform gun;

	public Animation towerAnimation;

	public GameObject burningFxPrefab;

	protected AlienTurretSensor sensor;

	protected AdvancedWeapon weapon;

	protected List<Transform> targets = new List<Transform>();

	protected WaitForSeconds inicialTrackDelay = new WaitForSeconds(0.5f);

	protected override void Start()
	{
		base.Start();
		weapon = GetComponentInChildren<AdvancedWeapon>();
		sensor = GetComponentInChildren<AlienTurretSensor>();
	}

	protected virtual void Update()
	{
		if (targets.Count > 0 && (status == DeployStatus.Deploying || status == DeployStatus.Deployed))
		{
			TrackTarget();
		}
	}

	protected virtual void OnDestroy()
	{
		if ((bool)weapon)
		{
			weapon.Deactivate(true);
		}
	}

	public void OnTargetInSensorRange()
	{
		if (status != DeployStatus.Deploying && status != DeployStatus.Deployed)
		{
			Deploy();
		}
	}

	/// <summary>
	/// The target is added once, and Deploy ignores the call unless the turret is closed or
	/// closing.
	/// </summary>
	public void ReportTargetDetection(GameObject target)
	{
		Transform item = target.transform;
		if (!targets.Contains(item))
		{
			targets.Add(item);
		}
		Deploy();
	}

	public void ReportTargetLost(GameObject target)
	{
		Transform transform = target.transform;
		// A target still inside the play boundaries is kept even though it left the sensor; only
		// targets beyond the limits are dropped.
		if (BoundariesController.Instance.IsWithinLimits(transform.position))
		{
			return;
		}
		if (targets.Contains(transform))
		{
			targets.Remove(transform);
		}
		// The turret closes only when no other target is left.
		if (targets.Count == 0)
		{
			Undeploy();
		}
	}

	protected void Deploy()
	{
		if (status == DeployStatus.Undeployed || status == DeployStatus.Undeploying)
		{
			StartCoroutine(DeployGuns());
		}
	}

	/// <summary>
	/// Plays open and then positioning_gun, waiting for each to stop, then pauses half a second
	/// before auto fire starts and status becomes Deployed.
	/// </summary>
	protected IEnumerator DeployGuns()
	{
		while (status != DeployStatus.Undeployed)
		{
			yield return null;
		}
		status = DeployStatus.Deploying;
		towerAnimation.CrossFade("open");
		while (towerAnimation.isPlaying)
		{
			yield return null;
		}
		towerAnimation.CrossFade("positioning_gun");
		while (towerAnimation.isPlaying)
		{
			yield return null;
		}
		yield return inicialTrackDelay;
		weapon.autoFire = true;
		weapon.StartAutoFire();
		status = DeployStatus.Deployed;
	}

	protected void Undeploy()
	{
		if (status == DeployStatus.Deployed || status == DeployStatus.Deploying)
		{
			StartCoroutine(UndeployGuns());
		}
	}

	/// <summary>
	/// Waits for a running deploy to reach Deployed and then for the weapon to stop firing, so the
	/// close never cuts off a shot.
	/// </summary>
	protected IEnumerator UndeployGuns()
	{
		while (status != DeployStatus.Deployed)
		{
			yield return null;
		}
		status = DeployStatus.Undeploying;
		while (weapon.Firing)
		{
			yield return null;
		}
		weapon.StopAutoFire();
		weapon.autoFire = false;
		towerAnimation.CrossFade("close");
		while (towerAnimation.isPlaying)
		{
			yield return null;
		}
		status = DeployStatus.Undeployed;
	}

	/// <summary>
	/// The Slerp factor is deltaTime × 10, about 0.17 at 60 fps, so the gun turns roughly a sixth
	/// of the remaining angle each frame.
	/// </summary>
	protected virtual void TrackTarget()
	{
		float num = 10f;
		Transform target = GetTarget();
		// GetTarget returns null only when no entry still exists; the turret then closes if the
		// list is empty.
		if (!target)
		{
			targets.Remove(target);
			if (targets.Count == 0)
			{
				Undeploy();
			}
			return;
		}
		Vector3 vector = target.position - gun.position;
		Quaternion b = Quaternion.LookRotation(vector);
		gun.rotation = Quaternion.Slerp(gun.rotation, b, Time.deltaTime * num);
	}

	protected Transform GetTarget()
	{
		foreach (Transform target in targets)
		{
			if ((bool)target)
			{
				return target;
			}
		}
		return null;
	}

	protected override void Die(string damagerName)
	{
		base.Die(damagerName);
		if ((bool)burningFxPrefab)
		{
			Object.Instantiate(burningFxPrefab, base.transform.position, base.transform.rotation);
		}
		if ((bool)destructionController)
		{
			destructionController.StartDestruction();
		}
		else
		{
			Object.Destroy(base.gameObject);
		}
	}
}
