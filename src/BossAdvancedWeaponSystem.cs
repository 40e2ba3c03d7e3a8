//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;

/// <summary>
/// Polls the boss's fight mode each frame and passes each change to the subclass through
/// OnFightModeChange, which decides how the three weapon groups are used. A PlayerECC trigger
/// deactivates every group for the blast's effect time.
/// </summary>
public abstract class BossAdvancedWeaponSystem : MonoBehaviour
{
    public AdvancedWeapon[] mainWeapons;
    public AdvancedWeapon[] primaryWeapons;
    public AdvancedWeapon[] secondaryWeapons;

    protected Boss boss;
    /// <summary>
    /// Starts at the enum's default value, so no change is reported while the boss stays in that
    /// mode, and the first different mode triggers the call.
    /// </summary>
    protected Boss.FightMode currentFightMode;

    protected virtual void Awake()
    {
        boss = GetComponent<Boss>();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        Boss.FightMode fightMode = boss.GetFightMode();
        if (fightMode != currentFightMode)
        {
            // The mode is stored before the callback so the subclass can read the new mode from
            // currentFightMode.
            currentFightMode = fightMode;
            OnFightModeChange();
        }
    }

    public abstract void OnFightModeChange();

    protected virtual void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("PlayerECC"))
        {
            ECCBlast eccBlast = col.gameObject.GetComponent<ECCBlast>();
            DeactivateWeapons(eccBlast.effectTime);
            Messenger.Broadcast("Target Disabled");
        }
    }

    public virtual void DeactivateWeapons(float time)
    {
        foreach (AdvancedWeapon weapon in mainWeapons)
        {
            weapon.Deactivate(time);
        }

        foreach (AdvancedWeapon weapon in primaryWeapons)
        {
            weapon.Deactivate(time);
        }

        foreach (AdvancedWeapon weapon in secondaryWeapons)
        {
            weapon.Deactivate(time);
        }
    }
}
