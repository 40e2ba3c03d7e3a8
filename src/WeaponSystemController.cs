/*
 * Turns its listed weapon systems on or off according to whether this object lies inside the play
 * boundaries, checking every boundaryCheckFrequency seconds from Start. When an ECC blast collider
 * enters its trigger, it also jams all of them for the blast's effect time.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponSystemController : MonoBehaviour
{
	protected Transform cachedTransform;
	public float boundaryCheckFrequency = 0.5f;
	
	public List<WeaponSystem> mainWeaponSystems = new List<WeaponSystem>();	

	protected virtual void Start ()
	{
		cachedTransform = transform;
		InvokeRepeating ("CheckBoundaries",
		                 0.0f,
		                 boundaryCheckFrequency);
	}

	protected void CheckBoundaries ()
	{
		if (!cachedTransform) { return; }
		
		if (BoundariesController.Instance.IsWithinLimits (cachedTransform.position)) 
		{
			SetWeaponSystemsState (true);
		}
		else 
		{
			SetWeaponSystemsState (false);
		}
	}

	protected virtual void OnTriggerEnter (Collider col)
	{
		if(col.CompareTag ("PlayerECC")) 
		{
			ECCBlast eccBlast = col.gameObject.GetComponent<ECCBlast>();
			
			DeactivateWeaponSystems (eccBlast.effectTime);
			
			// Sent after the jam has started; listeners must use this exact event name.
			Messenger.Broadcast ("Target Disabled");
		}
	}

	public virtual void DeactivateWeaponSystems (float time)
	{
		foreach(WeaponSystem weaponSystem in mainWeaponSystems)
		{
			if(weaponSystem)
			{
				// The coroutine runs on this controller, so its lifetime is tied to this object
				// rather than to the weapon system.
				StartCoroutine (weaponSystem.TemporaryDeactivate (time));
			}
		}
	}
	
	public virtual void SetWeaponSystemsState (bool isActive)
	{
		foreach (WeaponSystem weaponSystem in mainWeaponSystems)
		{
			if(weaponSystem)
			{
				weaponSystem.SetActiveState (isActive);
			}
		}
	}
}
