//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;
using System.Collections;

/// <summary>
/// Fires pooled or newly created ammo from a set of barrels in one of three patterns, either on a
/// repeating timer or when Fire is called. Awake turns fireSequenceRate into cached waits, enabling
/// starts the timer and disabling cancels it. Each Fire call must pass CanFire, which combines the
/// base deactivation check with the firing and recharging flags and an optional boundary check, and
/// then branches by pattern. The patterns share FireBarrels, Aim and FireAmmo, reset firing and
/// start a Recharge coroutine that keeps recharging true for one wait.
/// </summary>
public class AdvancedCannon : AdvancedWeapon
{
    public enum FirePattern { Single, Burst, Spread }

    public Transform[] barrels;
    public int maxRotationAngle;
    public Transform rotatingPlatform;
    public FirePattern firePattern;
    public int burstShots;
    public float spreadAngle;
    public float spreadShots;
    public bool checkRange;
    public bool requireAim;
    public float fireSequenceRate = 1;

    protected WaitForSeconds rechargeTime;
    protected WaitForSeconds timeBetweenBurstShot;
    protected WaitForSeconds burstRechargeTime;
    protected Transform target;


    protected override void Awake()
    {
        base.Awake();

        // The waits are built once here, so changing fireSequenceRate or burstShots after Awake
        // does not change them.
        rechargeTime = new WaitForSeconds(fireSequenceRate);
        if (firePattern == FirePattern.Burst)
        {
            // Burst timing: with fireSequenceRate 1 and burstShots 4, shots come 0.25 s apart and
            // the sequence ends 1 s after it starts; the 2 s recharge then makes a 3 s cycle, the
            // same period StartAutoFire uses for bursts.
            timeBetweenBurstShot = new WaitForSeconds(fireSequenceRate / burstShots);
            burstRechargeTime = new WaitForSeconds(fireSequenceRate * 2);
        }

    }

    protected virtual void OnEnable()
    {
        StartAutoFire();
    }

    protected virtual void OnDisable()
    {
        StopAutoFire();
        // Deactivation stops a running burst or recharge, so their flags are cleared here.
        firing = false;
        recharging = false;
    }

    protected virtual void OnDestroy()
    {
        StopAutoFire();
    }

    public override void StartAutoFire()
    {
        if (autoFire)
        {
            switch (firePattern)
            {
                case FirePattern.Single:
                    // InvokeRepeating calls the method by name, so the Fire override below runs at
                    // once and then every fireSequenceRate seconds.
                    InvokeRepeating("Fire", 0.0f, fireSequenceRate);
                    break;

                case FirePattern.Burst:
                    // Three times the rate covers one burst plus its double-length recharge, as
                    // traced in Awake.
                    InvokeRepeating("Fire", 0.0f, fireSequenceRate * 3);
                    break;

                case FirePattern.Spread:
                    InvokeRepeating("Fire", 0.0f, fireSequenceRate);
                    break;
            }
        }
    }

    public override void StopAutoFire()
    {
        if (autoFire)
        {
            CancelInvoke("Fire");
        }
    }

    protected override bool CanFire()
    {
        if (!base.CanFire())
            return false;

        // Recharging only blocks manual firing; with autoFire the InvokeRepeating period already
        // spaces the shots.
        if (recharging && !autoFire)
            return false;

        // A burst keeps firing true for the whole coroutine, so a call during a running burst is
        // refused instead of starting a second one.
        if (firing)
            return false;

        if (checkRange)
        {
            return CheckRange();
        }

        return true;
    }

    public override void Fire()
    {
        if (CanFire())
        {
            switch (firePattern)
            {
                case FirePattern.Single:
                    FireSingle();
                    break;

                case FirePattern.Burst:
                    FireBurst();
                    break;

                case FirePattern.Spread:
                    FireSpread();
                    break;
            }
        }
    }

    protected virtual void FireSingle()
    {
        firing = true;

        // With aiming on and a platform, the platform turns toward the drone and all barrels fire
        // only if it is inside the cone; with no platform each barrel is aimed and fired on its
        // own; otherwise barrels fire the way they point.
        if (requireAim && maxRotationAngle > 0)
        {
            if (rotatingPlatform)
            {
                if (Aim(target, rotatingPlatform))
                {
                    FireBarrels();
                }
            }
            else
            {
                FireBarrels(true);
            }
        }
        else
        {
            FireBarrels();
        }

        // The shots above happen within this call, so firing is true only while it runs; Recharge
        // then starts the cooldown.
        firing = false;
        StartCoroutine(Recharge());
    }

    protected virtual void FireBurst()
    {
        StartCoroutine(FireBurstSequence());
    }

    protected virtual IEnumerator FireBurstSequence()
    {
        firing = true;

        for (int i = 0; i < burstShots; i++)
        {
            if (requireAim && maxRotationAngle > 0)
            {
                if (rotatingPlatform)
                {
                    if (Aim(target, rotatingPlatform))
                    {
                        FireBarrels();
                    }
                }
                else
                {
                    FireBarrels(true);
                }
            }
            else
            {
                FireBarrels();
            }

            // The wait also follows the last shot, so the sequence lasts burstShots gaps, which
            // add up to fireSequenceRate.
            yield return timeBetweenBurstShot;
        }

        firing = false;
        StartCoroutine(Recharge(burstRechargeTime));
    }

    protected virtual void FireSpread()
    {
        firing = true;

        // Below 360 degrees both edges of the arc get a shot, so the arc is split into spreadShots
        // minus one gaps; at 360 the edges meet, so it is split into spreadShots gaps to avoid a
        // doubled shot.
        int res = 0;
        if (spreadAngle < 360)
        {
            res = 1;
        }

        // Example: spreadAngle 90 and spreadShots 4 give 30-degree steps, so a barrel with yaw 0
        // fires at -45, -15, 15 and 45; spreadAngle 360 with 4 shots gives 90-degree steps
        // starting at -180.
        float fragmentAngle = spreadAngle / (spreadShots - res);
        float initialAngle = 0;

        for (int i = 0; i < barrels.Length; i++)
        {
            // Shots are centred on each barrel's yaw only; pitch and roll of the shot rotation are
            // zero.
            initialAngle = barrels[i].eulerAngles.y - (spreadAngle * 0.5f);

            for (int j = 0; j < spreadShots; j++)
            {
                FireAmmo(barrels[i].position, Quaternion.Euler(new Vector3(0, initialAngle, 0)));
                initialAngle += fragmentAngle;
            }
        }

        firing = false;
        StartCoroutine(Recharge());
    }

    protected virtual void FireBarrels(bool aimBarrel = false)
    {
        for (int i = 0; i < barrels.Length; i++)
        {
            if (aimBarrel)
            {
                if (Aim(target, barrels[i]))
                {
                    FireAmmo(barrels[i]);
                }
            }
            else
            {
                FireAmmo(barrels[i]);
            }
        }
    }

    /// <summary>
    /// The target argument is replaced by the drone transform from LevelController, so every call
    /// aims at the drone whatever is passed in.
    /// </summary>
    protected virtual bool Aim(Transform targetTransform, Transform objectToAim)
    {
        targetTransform = LevelController.Instance.GetDroneTransform();
        
        if (!targetTransform || !objectToAim)
            return false;

        if (!cachedTransform)
        {
            cachedTransform = transform;
        }
        // The cone is measured from the cannon's own forward, not from the object being turned: a
        // maxRotationAngle of 90 accepts targets up to 45 degrees either side.
        float halfAngle = maxRotationAngle * 0.5f;
        Vector3 rayDirection = targetTransform.position - cachedTransform.position;

        float rotationAngle = Vector3.Angle(cachedTransform.forward, rayDirection);
        if (rotationAngle <= halfAngle)
        {
            // Setting forward points the object straight at the drone, height difference included.
            objectToAim.forward = rayDirection;
            return true;
        }
        return false;
    }

    protected virtual void FireAmmo(Transform barrel)
    {
        FireAmmo(barrel.position, barrel.rotation);
    }

    protected virtual void FireAmmo(Vector3 ammoPosition, Quaternion ammoRotation)
    {
        // Get Ammo from pool
        GameObject ammoGO = GetAmmo();
        // Position and rotation are set before Fly so the ammo leaves from the barrel, including a
        // pooled instance that was used before.
        ammoGO.transform.position = ammoPosition;
        ammoGO.transform.rotation = ammoRotation;

        Ammo ammo = ammoGO.GetComponent<Ammo>();
        if (ammo)
        {
            // CurrentAmmoSpeed starts at ammoSpeed and can be changed at runtime, and shots fired
            // after the change use the new speed.
            ammo.Fly(CurrentAmmoSpeed);
        }
    }

    protected virtual IEnumerator Recharge()
    {
        // Uses the wait cached in Awake; bursts pass their longer wait to the overload instead.
        return Recharge(rechargeTime);
    }

    protected virtual IEnumerator Recharge(WaitForSeconds customRechargeTime)
    {
        recharging = true;

        yield return customRechargeTime;

        recharging = false;
    }

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }

}
