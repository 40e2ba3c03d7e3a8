/*
 * Fires a set of child Cannon components each frame in one of nine patterns, each pairing a firing
 * style with an angle of 360, 180 or 90 degrees. Guns fire only while activated is true and no ECC
 * jam is in effect. The activated flag is set from outside through SetActiveState, and
 * TemporaryDeactivate holds the jam for a given time when run as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class WeaponSystem : MonoBehaviour 
{
	public enum FirePattern 
	{
		Single360, 
		Single180, 
		Single90, 
		Spread360,
		Spread180,
		Spread90,
		Burst360,
		Burst180,
		Burst90
	};
	public FirePattern firePattern;

	public bool activated;
	protected bool eccJammed;
	
	protected Cannon[] cannons;

	public bool autoAim = true;
	public bool autoFiringMode = true;

	// Use this for initialization
	void Start () 
	{
		// Cannons are collected once, so cannons added as children later are not picked up.
		cannons = GetComponentsInChildren<Cannon> ();
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if (autoFiringMode) 
		{
			FireGuns (firePattern);
		}
	}

	public void SetActiveState (bool isActive)
	{
		activated = isActive;
	}

	/// <summary>
	/// Must be run through StartCoroutine. Overlapping runs share one flag, so whichever ends first
	/// clears the jam.
	/// </summary>
	public IEnumerator TemporaryDeactivate (float timeDeactivated)
	{
		eccJammed = true;
		
		yield return new WaitForSeconds (timeDeactivated);
		
		eccJammed = false;
	}

	public virtual void FireGuns ()
	{
		FireGuns (firePattern);
	}

	public virtual void FireGuns (FirePattern pattern)
	{
		if (!activated || eccJammed) 
		{
			return;
		}
		
		switch (pattern) 
		{
		case FirePattern.Single360:
			FireSingle(360.0f);
			break;
		case FirePattern.Single180:
			FireSingle(180.0f);
			break;
		case FirePattern.Single90:
			FireSingle(90.0f);
			break;
		case FirePattern.Spread360:
			FireSpread(360.0f);
			break;
		case FirePattern.Spread180:
			FireSpread(180.0f);
			break;
		case FirePattern.Spread90:
			FireSpread(90.0f);
			break;
		case FirePattern.Burst360:
			FireBurst(360.0f);
			break;
		case FirePattern.Burst180:
			FireBurst(180.0f);
			break;
		case FirePattern.Burst90:
			FireBurst(90.0f);
			break;
		}
	}

	protected void FireSingle (float maxAngle)
	{
		for(int i = 0; i < cannons.Length; i++)
		{
			Cannon cannon = cannons[i];
			
			// Only ready cannons are aimed and fired, and aiming comes right before firing so each
			// shot uses the drone's current position.
			if(cannon != null && cannon.IsReady())
			{
				if (autoAim) 
				{
					cannon.Aim (LevelController.Instance.GetDronePosition (), maxAngle);
				}

				cannon.Fire();
			}
		}
	}
	
	protected void FireSpread (float spreadAngle)
	{
		for(int i = 0; i < cannons.Length; i++)
		{
			Cannon cannon = cannons[i];
			
			if(cannon != null)
			{
				cannon.FireSpread(spreadAngle);
			}
		}
	}
	
	protected void FireBurst (float maxAngle)
	{
        for(int i = 0; i < cannons.Length; i++)
        {
            Cannon cannon = cannons[i];
            // The whole cannon is skipped whenever the level reports no drone transform.
            if (cannon != null
			    && LevelController.Instance.GetDroneTransform ())
            {
				cannon.FireBurst (LevelController.Instance.GetDroneTransform (),
				                  autoAim,
				                  maxAngle);
            }
        }
	}
}
