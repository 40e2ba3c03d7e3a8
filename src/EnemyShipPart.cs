/*
 * Makes a destructible part of a battleship. On death it drops items, moves its destruction effect
 * to its own parent, tells the owning battleship and removes itself.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class EnemyShipPart : EnemyDestructible
{
	public Battleship battleShip;

	protected int maxHitPoint;

	protected override void Awake()
	{
		// This is read before base.Awake, so the starting hit point value becomes the maximum.
		maxHitPoint = currentHitPoint;
		base.Awake();
	}

	protected override void Start()
	{
		if (battleShip == null)
		{
			Debug.LogError("This object [ " + base.name + " ] must be attached to an EnemyBattleShip!");
		}
	}

	protected override void Die(string damagerName)
	{
		if (IsAlive())
		{
			isAlive = false;
			ActivateDestructionFX();
			DropSystem component = GetComponent<DropSystem>();
			component.Drop();
			if ((bool)destructionObject)
			{
				destructionObject.transform.parent = base.transform.parent;
			}
			battleShip.OnShipPartDestruction(this);
			Object.Destroy(base.gameObject);
		}
	}

	public int GetExplosionDamage()
	{
		// Integer tenth of the starting hit points: 250 gives 25.
		return maxHitPoint / 10;
	}
}
