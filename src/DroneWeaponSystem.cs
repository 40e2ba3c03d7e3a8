/*
 * Base for drone weapon loops. From Start it calls the subclass's FireAutomatedGunGroup every
 * autofireCycleRate seconds until the object is destroyed, and its helpers fire only the weapons
 * whose autofire flag is set.
 */
using UnityEngine;

public abstract class DroneWeaponSystem : MonoBehaviour
{
	public float autofireCycleRate = 0.05f;

	protected virtual void Awake ()
	{
	}

	void Start ()
	{
		InvokeRepeating ("FireAutomatedGunGroup",
		                 0.0f,
		                 autofireCycleRate);
	}

	void OnDestroy ()
	{
		CancelInvoke ("FireAutomatedGunGroup");
	}

	protected abstract void FireAutomatedGunGroup ();

	protected virtual void FireAutomatedWeapons (Weapon[] automatedWeapons)
	{
		for (int i = 0; i < automatedWeapons.Length; i++) 
		{
			FireAutomatedWeapon (automatedWeapons [i]);
		}
	}

	protected virtual void FireAutomatedWeapon (Weapon weapon)
	{
		if (weapon.autofire)
		{
			weapon.Fire ();
		}
	}
}
