//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;

/// <summary>
/// Gathers every AdvancedWeapon on this object and its children at Start. When a PlayerECC trigger
/// enters, it deactivates all of them for the blast's effect time and broadcasts that the target
/// was disabled.
/// </summary>
public class AdvancedWeaponSystem : MonoBehaviour
{
    protected AdvancedWeapon[] weapons;

    protected void Start()
    {
        weapons = GetComponentsInChildren<AdvancedWeapon>();
    }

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
        foreach (AdvancedWeapon weapon in weapons)
        {
            // Each weapon ignores this call while it is already deactivated, so overlapping blasts
            // do not stack.
            weapon.Deactivate(time);
        }
    }
}
