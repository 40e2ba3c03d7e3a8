using UnityEngine;

/// <summary>
/// Homing ammo: turns toward its target every frame (turnRate) and flies straight on once the
/// target is gone.
/// </summary>
public class Missile : Ammo
{
	public float turnRate = 4f;

	protected Transform target;

	public void Fly(float speed, Transform target)
	{
		this.target = target;
		Fly(speed);
	}

	protected override void Update()
	{
		if (flying && target && target.gameObject.activeInHierarchy)
		{
			Quaternion toTarget = Quaternion.LookRotation(target.position - cachedTransform.position);
			cachedTransform.rotation = Quaternion.Slerp(cachedTransform.rotation, toTarget, turnRate * Time.deltaTime);
		}
		base.Update();
	}
}
