using UnityEngine;

/// <summary>
/// A projectile flying straight along its forward axis. After a hit, on leaving the play area (once
/// it has been inside it) or after maxLifeTime it goes back to the pool of its damagerCode, or is
/// destroyed when not pooled.
/// </summary>
public class Ammo : Damager
{
	public float maxLifeTime = 4f;

	protected float speed;
	protected float lifeTime;
	protected bool flying;
	protected bool enteredPlayArea;

	/// <summary>
	/// Pooled ammo is reused, so every shot starts its flight afresh here.
	/// </summary>
	public void Fly(float speed)
	{
		this.speed = speed;
		lifeTime = 0f;
		enteredPlayArea = false;
		flying = true;
	}

	/// <summary>
	/// A null material (no upgrade yet) keeps the current one.
	/// </summary>
	public void SetMaterial(Material material)
	{
		if (material && renderer)
		{
			renderer.material = material;
		}
	}

	protected virtual void Update()
	{
		if (!flying)
		{
			return;
		}
		cachedTransform.position += cachedTransform.forward * speed * Time.deltaTime;
		lifeTime += Time.deltaTime;
		if (lifeTime >= maxLifeTime || HasLeftPlayArea())
		{
			Recycle();
		}
	}

	protected bool HasLeftPlayArea()
	{
		BoundariesController limits = BoundariesController.Instance;
		if (!limits)
		{
			return false;
		}
		bool inside = limits.IsWithinLimits(cachedTransform.position);
		if (inside)
		{
			enteredPlayArea = true;
		}
		return enteredPlayArea && !inside;
	}

	public override void OnTargetHit(Transform hitLocation = null)
	{
		// One hit per shot, even when two targets are touched in the same frame.
		if (!flying)
		{
			return;
		}
		if (onTargetHitFxPrefab)
		{
			GetHitFx(hitLocation);
		}
		Recycle();
	}

	protected void Recycle()
	{
		flying = false;
		if (PoolController.Instance && PoolController.Instance.IsPooled(damagerCode))
		{
			PoolController.Instance.ReturnInstance(damagerCode, gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
