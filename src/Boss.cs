using UnityEngine;

/// <summary>
/// A boss: idle until EngageCombat, then it counts the fight time and shows a life bar on the HUD.
/// It goes AbouToDie below aboutToDiePercent of its hit points, and Overloaded once the fight has
/// lasted secondsToOverload. Its BossAdvancedWeaponSystem arms its weapons by the fight mode.
/// </summary>
public class Boss : EnemyDestructible
{
	public enum FightMode
	{
		Idle,
		Engaged,
		AbouToDie,
		Overloaded
	}

	public float secondsToOverload = 120f;
	public int aboutToDiePercent = 25;
	public GameObject lifeBarHudPrefab;

	protected FightMode fightMode = FightMode.Idle;
	protected int maxHitPoint;
	protected float fightTime;
	protected LifeBarHUD lifeBar;

	protected override void Awake()
	{
		base.Awake();
		// The inspector hit points are the 100% of the life bar.
		maxHitPoint = currentHitPoint;
	}

	protected virtual void Update()
	{
		if (fightMode == FightMode.Idle || !isAlive)
		{
			return;
		}
		fightTime += Time.deltaTime;
		if (lifeBar)
		{
			HUDController.Instance.UpdateLifeBarStatus(lifeBar, mobName, currentHitPoint, maxHitPoint, secondsToOverload, fightTime);
		}
		if (fightTime >= secondsToOverload)
		{
			fightMode = FightMode.Overloaded;
		}
		else if (fightMode == FightMode.Engaged && currentHitPoint * 100 < maxHitPoint * aboutToDiePercent)
		{
			fightMode = FightMode.AbouToDie;
		}
	}

	public FightMode GetFightMode()
	{
		return fightMode;
	}

	/// <summary>
	/// Starts the fight once; later calls (launch node and boss node both engage) change nothing.
	/// </summary>
	public virtual void EngageCombat()
	{
		if (fightMode != FightMode.Idle)
		{
			return;
		}
		fightMode = FightMode.Engaged;
		if (lifeBarHudPrefab)
		{
			lifeBar = HUDController.Instance.AttachLifeBar(lifeBarHudPrefab, true);
			HUDController.Instance.UpdateLifeBarStatus(lifeBar, mobName, currentHitPoint, maxHitPoint, secondsToOverload, 0f);
		}
	}

	public void Launch(float launchTime)
	{
		LevelController.Instance.GetMissionStatistic().BossLaunched = true;
		BossFXController fx = GetComponent<BossFXController>();
		if (fx)
		{
			fx.Launch(launchTime);
		}
	}

	protected override void Die(string damagerName)
	{
		if (!isAlive)
		{
			return;
		}
		base.Die(damagerName);
		LevelController.Instance.InformBossDestruction(fightTime);
		HUDController.Instance.DetachLifeBar(lifeBar);
	}

	/// <summary>
	/// Removes every enemy ship in the scene (no kill is counted).
	/// </summary>
	protected void DestroyEnemyShips()
	{
		foreach (Object ship in FindObjectsOfType(typeof(EnemyShip)))
		{
			Transform shipTransform = ((EnemyShip)ship).transform;
			Go.killAllTweensWithTarget(shipTransform);
			Destroy(shipTransform.gameObject);
		}
	}
}
