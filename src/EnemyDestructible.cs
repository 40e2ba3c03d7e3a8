using UnityEngine;

/// <summary>
/// An enemy: reports its spawn and its kill to the LevelController, takes hits from the player's
/// ammo ("PlayerAmmo"), damagers ("PlayerDamager") and ship ("Player"), and drops through its
/// DropSystem when destroyed. Subclasses remove the object themselves (at once, later, or through
/// destructionController).
/// </summary>
public class EnemyDestructible : Destructible
{
	/// <summary>
	/// A defense object broadcasts "Defense Objects Check": true when it starts, false when
	/// destroyed.
	/// </summary>
	public bool isDefenseObject;
	public DestructionController destructionController;

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
		LevelController.Instance.InformEnemySpawn(mobName, scoreValue, mobType);
		if (isDefenseObject)
		{
			Messenger<bool>.Broadcast("Defense Objects Check", true);
		}
	}

	protected override void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("PlayerAmmo"))
		{
			OnAmmoHit(col);
		}
		else if (col.CompareTag("PlayerDamager"))
		{
			OnDamagerHit(col);
		}
		else if (col.CompareTag("Player"))
		{
			OnDestructibleCollision(col);
		}
	}

	protected override void Die(string damagerName)
	{
		if (!isAlive)
		{
			return;
		}
		base.Die(damagerName);
		RegisterKillStatistic(damagerName);
		DropSystem dropSystem = GetComponent<DropSystem>();
		if (dropSystem)
		{
			dropSystem.Drop();
		}
		if (isDefenseObject)
		{
			Messenger<bool>.Broadcast("Defense Objects Check", false);
		}
	}

	/// <summary>
	/// A kill by the player's bomb or its blast (damager code starting with Bomb.PLAYER_BOMB_CODE)
	/// counts as bombed, any other as gunned.
	/// </summary>
	protected virtual void RegisterKillStatistic(string damagerName)
	{
		LevelController.Instance.InformEnemyKill(mobName, scoreValue, mobType);
		if (damagerName != null && damagerName.StartsWith(Bomb.PLAYER_BOMB_CODE))
		{
			Messenger.Broadcast("Target Bombed");
		}
		else
		{
			Messenger.Broadcast("Target Gunned");
		}
	}
}
