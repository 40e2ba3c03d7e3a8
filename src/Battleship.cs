using UnityEngine;

/// <summary>
/// A boss ship built of EnemyShipParts: each destroyed part hurts the hull by its explosion damage.
/// When the fight mode changes, the ship takes it as its movementMode and EvaluateMovementMode
/// moves it (by default to that mode's BattleshipMovement waypoint).
/// </summary>
public class Battleship : Boss
{
	public FightMode movementMode = FightMode.Idle;

	protected BattleshipMovement battleShipMovement;

	protected override void Awake()
	{
		base.Awake();
		battleShipMovement = GetComponent<BattleshipMovement>();
	}

	protected override void Update()
	{
		base.Update();
		if (isAlive && movementMode != fightMode)
		{
			movementMode = fightMode;
			EvaluateMovementMode();
		}
	}

	public virtual void EvaluateMovementMode()
	{
		if (battleShipMovement)
		{
			battleShipMovement.Move((int)movementMode);
		}
	}

	public void OnShipPartDestruction(EnemyShipPart part)
	{
		TakeDamage(part.GetExplosionDamage(), part.mobName);
	}

	/// <summary>
	/// Percent of the starting hit points left, e.g. 150 of 600 gives 25.
	/// </summary>
	public float GetHullIntegrity()
	{
		return currentHitPoint * 100f / maxHitPoint;
	}
}
