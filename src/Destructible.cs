using System.Collections;
using UnityEngine;

/// <summary>
/// Anything with hit points that can be destroyed: the player's drone, enemies, NPC ships.
/// Subclasses choose in OnTriggerEnter which tags hit them and pass the collider to OnAmmoHit,
/// OnDamagerHit or OnDestructibleCollision.
/// </summary>
public class Destructible : MonoBehaviour
{
	public enum MobType
	{
		Ship,
		Structure,
		Asteroid,
		Boss,
		Npc,
		Player
	}

	public string mobName;
	public int scoreValue;
	public MobType mobType;
	public int currentHitPoint = 10;
	/// <summary>
	/// Damage this object does to another destructible it collides with.
	/// </summary>
	public int collisionDamage = 10;
	public GameObject destructionFX;

	protected bool isAlive = true;
	/// <summary>
	/// The instance of destructionFX made by ActivateDestructionFX.
	/// </summary>
	protected GameObject destructionObject;
	/// <summary>
	/// Highlight renderers, hidden except for a short flash on every hit.
	/// </summary>
	[SerializeField]
	protected Renderer[] meshHighlights = new Renderer[0];

	private WaitForSeconds highlightTime = new WaitForSeconds(0.1f);

	public bool IsAlive()
	{
		return isAlive;
	}

	protected virtual void OnTriggerEnter(Collider col)
	{
	}

	/// <summary>
	/// Ammo is used up by the hit: it takes its damage here, then is told it hit.
	/// </summary>
	protected void OnAmmoHit(Collider col)
	{
		Damager damager = col.GetComponent<Damager>();
		TakeDamage(damager.TotalDamage, damager.damagerCode);
		damager.OnTargetHit();
	}

	/// <summary>
	/// A damager (shockwave, spray, ray, debris) hurts without being used up.
	/// </summary>
	protected void OnDamagerHit(Collider col)
	{
		Damager damager = col.GetComponent<Damager>();
		if (damager)
		{
			TakeDamage(damager.TotalDamage, damager.damagerCode);
		}
	}

	/// <summary>
	/// Ramming: the other destructible's collisionDamage, named after it.
	/// </summary>
	protected void OnDestructibleCollision(Collider col)
	{
		Destructible other = col.GetComponent<Destructible>();
		if (other)
		{
			TakeDamage(other.collisionDamage, other.mobName);
		}
	}

	/// <summary>
	/// Only the living take damage, so Die runs once; zero or fewer hit points destroy it.
	/// </summary>
	protected virtual void TakeDamage(int damage, string damagerName)
	{
		if (!isAlive)
		{
			return;
		}
		currentHitPoint -= damage;
		if (meshHighlights.Length > 0)
		{
			HighlightDestructible();
		}
		if (currentHitPoint <= 0)
		{
			Die(damagerName);
		}
	}

	protected virtual void Die(string damagerName)
	{
		if (!isAlive)
		{
			return;
		}
		isAlive = false;
		ActivateDestructionFX();
	}

	protected virtual void ActivateDestructionFX()
	{
		if (destructionFX)
		{
			destructionObject = Object.Instantiate(destructionFX, transform.position, transform.rotation) as GameObject;
		}
	}

	protected void HighlightDestructible()
	{
		StartCoroutine(HighlightRoutine());
	}

	private IEnumerator HighlightRoutine()
	{
		SetHighlights(true);
		yield return highlightTime;
		SetHighlights(false);
	}

	private void SetHighlights(bool visible)
	{
		foreach (Renderer highlight in meshHighlights)
		{
			if (highlight)
			{
				highlight.enabled = visible;
			}
		}
	}
}
