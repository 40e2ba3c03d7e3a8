//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;
using System.Collections;

/// <summary>
/// Base for weapons that spawn ammunition: it holds the shared state flags, the ammo speed and the
/// deactivation logic, and subclasses decide how Fire, StartAutoFire and StopAutoFire use them.
/// Awake caches the transform, sets the current speed and reads the ammunition's Damager code,
/// which GetAmmo then uses as the pool key.
/// </summary>
public abstract class AdvancedWeapon : MonoBehaviour
{
    public string weaponCode;
    public bool autoFire;
    public GameObject ammunition;
    public float ammoSpeed = 50;
    public float CurrentAmmoSpeed { get; set; }
    protected string damagerCode;

    public bool Deactivated { get { return deactivated; } }
    public bool Firing { get { return firing; } }
    public bool Recharging { get { return recharging; } }

    protected Transform cachedTransform;
    protected bool deactivated;
    protected bool firing;
    protected bool recharging;


    protected virtual void Awake()
    {
        cachedTransform = transform;

        CurrentAmmoSpeed = ammoSpeed;
        if (ammunition)
        {
            Damager damager = ammunition.GetComponent<Damager>();
            // The code read here is the key GetAmmo asks the pool for; with no ammunition assigned
            // it stays unset.
            damagerCode = damager.damagerCode;
        }
        else
        {
            Debug.LogWarning("Weapon without Ammo asigned.");
        }
    }

    // Use this for initialization
    protected virtual void Start()
    {

    }

    protected virtual bool CanFire()
    {
        if (deactivated)
            return false;

        return true;
    }

    protected virtual GameObject GetAmmo()
    {
        if (PoolController.Instance.IsPooled(damagerCode))
        {
            return PoolController.Instance.GetInstance(damagerCode);
        }
        // When the pool has nothing under this code, a new copy of the prefab is made for each
        // shot.
        return Instantiate(ammunition) as GameObject;
    }

    public abstract void Fire();

    public abstract void StartAutoFire();

    public abstract void StopAutoFire();

    /// <summary>
    /// This stays in force until it is called again, and ends a timed deactivation still running.
    /// </summary>
    public virtual void Deactivate(bool deactivate)
    {
        // StopCoroutine by name only stops coroutines started by name, which is why
        // Deactivate(float) starts TemporaryDeactivate with a string.
        StopCoroutine("TemporaryDeactivate");
        deactivated = deactivate;
    }

    public virtual void Deactivate(float timeDeactivated)
    {
        // While the weapon is deactivated, further timed calls are ignored, so a second blast does
        // not extend or restart the current one.
        if (!deactivated)
        {
            StartCoroutine("TemporaryDeactivate", timeDeactivated);
        }
    }

    protected virtual IEnumerator TemporaryDeactivate(float timeDeactivated)
    {
        deactivated = true;
        // Example: Deactivate(3) makes CanFire return false for 3 seconds, and firing is allowed
        // again after that.
        yield return new WaitForSeconds(timeDeactivated);
        deactivated = false;
    }

    protected virtual bool CheckRange()
    {
        if (!cachedTransform)
            return false;

        if (BoundariesController.Instance.IsWithinLimits(cachedTransform.position))
        {
            return true;
        }
        return false;
    }
}
