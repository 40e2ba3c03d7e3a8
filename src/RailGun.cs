/*
 * Drives a boss rail gun through a chain of coroutines. Fire starts Energize only from Idle, which
 * hands on to Ignite, which fires a burst at the drone and then starts Cool, which returns to Idle
 * and fires again if autoFire is still set. The _stage field keeps a second Fire from starting an
 * overlapping cycle. The wait objects are built once in Start from the timing fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RailGun : AdvancedWeapon
{
	public Transform barrel;
	public int burstShots = 6;
	public int maxRotationAngle = 90;
	public float fireSequenceRate = 1.0f;
	public float secondsToEnergize = 1.0f;
	public float secondsToCool = 1.0f;
	
	public enum Stages { Idle, Energizing, Energized, Firing, Fired, Cooling }; 
	protected Stages _stage = Stages.Idle;
	
	public Animation gunAnimation;
	
	public ParticleSystem tailEnergyParticles;
	public ParticleSystem barrelEnergyParticles;
	public ParticleSystem barrelBurstEnergyParticles;
	
	private WaitForSeconds waitTimeBetweenShots;
	private WaitForSeconds waitTimeFireRate;
	private WaitForSeconds waitTimeToEnergize;
	private WaitForSeconds waitTimeToCool;

    public AudioClip fireSFX;

    // Use this for initialization
	protected override void Start () 
	{
		base.Start ();

		// The burst spreads over three quarters of the sequence. With fireSequenceRate 1 and 6
		// shots, each wait is 0.125 s, and the burst waits once before its first shot and after
		// each shot: 7 waits, or 0.875 s.
		waitTimeBetweenShots = new WaitForSeconds (fireSequenceRate * 0.75f / burstShots);
		waitTimeFireRate = new WaitForSeconds (fireSequenceRate);
		waitTimeToEnergize = new WaitForSeconds (secondsToEnergize);
		waitTimeToCool = new WaitForSeconds (secondsToCool);
    }
	
    public override void Fire()
	{
		if(_stage == Stages.Idle && CanFire())
		{
			StartCoroutine (Energize ());
		}
	}
	
	public override void StartAutoFire ()
	{
		if (autoFire) {
			Fire ();	
		}
	}
	
	public override void StopAutoFire ()
	{
		// Only clears the flag, so a cycle in progress runs to the end of Cool and then stops
		// because the refire check fails.
		autoFire = false;
	}	

	protected virtual IEnumerator FireBurstAmmo (Transform target)
	{
		yield return waitTimeBetweenShots;

		for (int i = 0; i < burstShots; i++)
		{
			// The target and the barrel's place inside the play boundaries are checked again for
			// each shot, and a skipped shot still takes its wait.
			if (target != null && BoundariesController.Instance.IsWithinLimits (barrel.position)) {

				Aim (target.position);	
				barrelBurstEnergyParticles.Play ();				
                FireAmmo (barrel.position, barrel.rotation);
			}

			yield return waitTimeBetweenShots;
		}
	}
	
	public virtual bool Aim (Vector3 targetPosition)
	{
		if (!cachedTransform)
		{
			cachedTransform = transform;
		}

		float halfRot = maxRotationAngle * 0.5f;
		
		Vector3 targetDir = targetPosition - cachedTransform.position;		

		float angleBetween = Vector3.Angle (cachedTransform.forward, targetDir);

		// For example, a maxRotationAngle of 90 accepts targets up to 45 degrees off the gun's
		// forward axis and leaves the barrel unchanged otherwise.
		if(angleBetween <= halfRot)
		{
			barrel.forward = targetDir;
			return true;
		}
		
		return false;
	}
	
	protected virtual void FireAmmo (Vector3 ammoPosition, Quaternion ammoRotation)
	{
		GameObject ammoIns = GetAmmo ();
		
		ammoIns.transform.position = ammoPosition;
		ammoIns.transform.rotation = ammoRotation;
		
		Ammo ammo = ammoIns.GetComponent<Ammo> ();
		
		ammo.Fly (CurrentAmmoSpeed);

        SoundManager.PlaySFX(fireSFX);
    }
	
	protected IEnumerator Energize ()
	{
		_stage = Stages.Energizing;
		
		gunAnimation.Play ("tail_rotation");
		tailEnergyParticles.startLifetime = secondsToEnergize * 0.5f;
		tailEnergyParticles.Play ();
		barrelEnergyParticles.Play ();
		
		yield return waitTimeToEnergize;
		
		_stage = Stages.Energized;

        StartCoroutine (Ignite ());
	}

	protected IEnumerator Ignite ()
	{
		_stage = Stages.Firing;

        gunAnimation["nose_open"].speed = 1.0f / fireSequenceRate;
		gunAnimation.Play ("nose_open");
		
		tailEnergyParticles.Stop ();
		barrelEnergyParticles.Stop ();

        // The burst runs as its own coroutine alongside the wait below; at 0.875 ×
        // fireSequenceRate it ends before that wait does.
        StartCoroutine(FireBurstAmmo(LevelController.Instance.GetDroneTransform()));

        yield return waitTimeFireRate;

        _stage = Stages.Fired;

        StartCoroutine (Cool ());
	}
	
	protected IEnumerator Cool ()
	{
		_stage = Stages.Cooling;

        gunAnimation["top_open"].speed = 1.0f / secondsToCool;
		gunAnimation.Play ("top_open");
		
		yield return waitTimeToCool;

        gunAnimation.CrossFade ("idle");

        _stage = Stages.Idle;

        if (autoFire){
            Fire();
        }
	}
	
	protected override IEnumerator TemporaryDeactivate (float timeDeactivated)
	{
        yield return null;
	}
}
