using UnityEngine;
using System.Collections;

/// <summary>
/// This class provides a generic model for all weapons
/// on any playable character.
/// </summary>
public abstract class Weapon : MonoBehaviour
{
	//the maximum rotation angle for firing
	public const float MAX_FIRING_ANGLE_ROTATION = 360f;

	//the code reference of the weapon
	public string weaponCode;
	//the ammunition prefab
	public GameObject ammoPrefab;
	//how fast the ammo moves once is out of the weapon
	public float currentAmmoMovementSpeed = 20f; 
	//the fire rate of the weapon. Rule-of-thumb: the higher fireRate, 
	//the lower damage should the weapon do
	public float fireRate = 1.5f; 

	//protected members, accesibles from this and derivated classes
	protected string damagerCode; 
	protected bool recharging;
	protected WaitForSeconds rechargeTime;
	protected int maxUpgradeLevel = 1;

    /// <summary>
    /// The flag to check whether the player is
    /// in autofire mode.
    /// </summary>
    public bool autofire;
	// current upgrade level of the weapon
	public int currentUpgradeLevel; 

	/// <summary>
	/// This method is specific to every weapon; thus, it must be 
	/// overrided in each of the derived classes.
	/// </summary>
	public abstract void Fire();

	/// <summary>
	/// Awake this instance. Retrieves the weapon damager code
	/// from the Damager class.
	/// </summary>
	protected virtual void Awake()
	{
		if(ammoPrefab)
		{
			Damager damager = ammoPrefab.GetComponent<Damager>();
			
			// The pool key comes from the ammo's Damager, so GetAmmo can only find pooled shots
			// when ammoPrefab was set before Awake.
			damagerCode = damager.damagerCode;
		}

		// The wait object is built once from fireRate here, so changing fireRate after Awake does
		// not change the default recharge pause; 1.5 means a 1.5 second pause.
		rechargeTime = new WaitForSeconds(fireRate);
	}

	/// <summary>
	/// This method handles the recharge of the weapon,
	/// using the recharge time derived from the fire rate.
	/// </summary>
	/// <returns>The recharge.</returns>
	protected virtual IEnumerator Recharge()
	{
		return Recharge(rechargeTime);
	}

	/// <summary>
	/// A Coroutine that keeps the weapon recharging for the given time.
	/// </summary>
	protected virtual IEnumerator Recharge(WaitForSeconds rechargeTime)
	{
		// The flag stays true until the wait ends, and the coroutine must be started with
		// StartCoroutine; just calling Recharge does nothing.
		recharging = true;
		yield return rechargeTime;
		recharging = false;
	}

	/// <summary>
	/// Determines whether the weapon is reacharging.
	/// </summary>
	/// <returns><c>true</c> if this instance is reacharging; otherwise <c>false</c>.</returns>
	public virtual bool IsRecharging()
	{
		return recharging;
	}

	/// <summary>
	/// Upgrade the weapon.
	/// </summary>
	public virtual void Upgrade()
	{
		// ApplyUpgrade itself must raise currentUpgradeLevel, since this check never changes it.
		if(currentUpgradeLevel < maxUpgradeLevel)
		{
			ApplyUpgrade();
		}
	}

	/// <summary>
	/// Apply the upgrade.
	/// </summary>
	public virtual void ApplyUpgrade()
	{
	}

	/// <summary>
	/// Gets the current upgrade level.
	/// </summary>
	/// <returns>The current upgrade level.</returns>
	public int GetCurrentUpgradeLevel()
	{
		return currentUpgradeLevel;
	}

	/// <summary>
	/// Gets the max upgrade level.
	/// </summary>
	/// <returns>The max upgrade level.</returns>
	public int GetMaxUpgradeLevel()
	{
		return maxUpgradeLevel;
	}

	/// <summary>
	/// Gets the ammo.
	/// </summary>
	/// <returns>The ammo.</returns>
	/// <param name="position">Position.</param>
	/// <param name="rotation">Rotation.</param>
	public virtual GameObject GetAmmo(Vector3 position, Quaternion rotation)
	{
		if(PoolController.Instance.IsPooled(damagerCode))
		{
			GameObject obj = PoolController.Instance.GetInstance(damagerCode);
			
			// Pooled objects keep their last transform, so position and rotation must be set
			// before the shot is returned.
			obj.transform.position = position;
			obj.transform.rotation = rotation;

			return obj;
		}
		else
		{
			// Without a pool, every shot is a new instance.
			return Instantiate(ammoPrefab, position, rotation) as GameObject;
		}
	}
}
