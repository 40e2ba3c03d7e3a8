using UnityEngine;

/// <summary>
/// A beam shot: Seek sends it at the target (at the target's last position once the target is
/// gone). What it touches on the way takes its hit through the trigger; if nothing did, it bursts
/// at the target point.
/// </summary>
public class Beam : Damager
{
	public float speed = 150f;

	protected Transform target;
	protected Vector3 targetPosition;
	protected bool seeking;
	protected bool arrived;

	public void Seek(Transform target)
	{
		this.target = target;
		targetPosition = target.position;
		seeking = true;
	}

	protected virtual void Update()
	{
		if (!seeking)
		{
			return;
		}
		// One frame at the target point first, so the target's trigger can take the hit.
		if (arrived)
		{
			OnTargetHit();
			return;
		}
		if (target)
		{
			targetPosition = target.position;
		}
		float step = speed * Time.deltaTime;
		if (Vector3.Distance(cachedTransform.position, targetPosition) <= step)
		{
			cachedTransform.position = targetPosition;
			arrived = true;
			return;
		}
		cachedTransform.rotation = Quaternion.LookRotation(targetPosition - cachedTransform.position);
		cachedTransform.position += cachedTransform.forward * step;
	}

	public override void OnTargetHit(Transform hitLocation = null)
	{
		if (!seeking)
		{
			return;
		}
		seeking = false;
		if (onTargetHitFxPrefab)
		{
			GetHitFx(hitLocation);
		}
		Destroy(gameObject);
	}
}
