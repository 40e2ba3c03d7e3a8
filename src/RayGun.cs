/*
 * Runs a boss ray gun through a chain of coroutines: Energize, Aim, FireRays and Cool. The _stage
 * field ensures Fire starts a cycle only from Idle. Aim samples the drone's position once per
 * target slot and places a mark at each sample that falls inside the gun's cone. FireRays then
 * sends a beam at each mark, and Cool removes the marks, waits and fires again while autoFire
 * holds. Every phase timing is a fraction of fireSequenceRate, worked out in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RayGun : AdvancedWeapon
{
	public enum Stages { Idle, Aiming, Energizing, Firing, Cooling }; 
	protected Stages _stage = Stages.Idle;

	public GameObject targetMarkPrefab;
	private GameObject[] aquiredTargets;
	public float fireSequenceRate = 10;
	public int maxRotationAngle = 180;
	public int targetsToArquire = 3;

	public float waitSecondsToEnergize;
	private WaitForSeconds waitTimeToEnergize;
	public float waitSecondsBetweenAim;
	private WaitForSeconds waitTimeBetweenAim;
	public float waitSecondsBetweenShots;
	private WaitForSeconds waitTimeBetweenShots;
	public float waitSecondsToCool;
	private WaitForSeconds waitTimeToCool;

	public RayGunRenderer leftRenderer;
	public RayGunRenderer rightRenderer;
	public ParticleSystem mainRayPoint;
	public Animation noseRotationAnim;
	private float stopTime;
	private bool mainRendererIgnited = false;

	public Stages Stage { get { return _stage; } }

	protected override void Start ()
	{
		base.Start ();

		aquiredTargets = new GameObject [targetsToArquire];

		// These public wait fields are overwritten from fireSequenceRate here. With the default 10
		// s and 3 targets, energize takes 2 s, with 0.667 s between aims, 0.333 s between shots
		// and a 5 s cool.
		waitSecondsToEnergize = fireSequenceRate * 0.2f;
		waitTimeToEnergize = new WaitForSeconds (waitSecondsToEnergize);

		waitSecondsBetweenAim = fireSequenceRate * 0.2f / targetsToArquire;
		waitTimeBetweenAim  = new WaitForSeconds (waitSecondsBetweenAim);

		waitSecondsBetweenShots = fireSequenceRate * 0.1f / targetsToArquire;
		waitTimeBetweenShots = new WaitForSeconds (waitSecondsBetweenShots);

		waitSecondsToCool = fireSequenceRate * 0.5f;
		waitTimeToCool = new WaitForSeconds (waitSecondsToCool);

		mainRayPoint.Stop ();
	}

	void OnDestroy ()
	{
		DestroyTargetMarks ();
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
		autoFire = false;
	}

	protected IEnumerator Energize ()
	{
		_stage = Stages.Energizing;

		float newHeatTime = 0.0f;

		// Each renderer's heating time is set so that heating plus its firing time fills the
		// energize wait. For example, a 2 s energize with 0.5 s of firing gives 1.5 s of heating.
		newHeatTime = waitSecondsToEnergize - leftRenderer.GetFiringTimeLength();
		leftRenderer.heatingTime = newHeatTime;
		leftRenderer.Fire ();

		newHeatTime = waitSecondsToEnergize - rightRenderer.GetFiringTimeLength();
		rightRenderer.heatingTime = newHeatTime;
		rightRenderer.Fire ();

		mainRayPoint.Play ();

		yield return waitTimeToEnergize;

		StartCoroutine (Aim (180));
	}

	protected IEnumerator Aim (float maxFiringRotationAngle)
	{
		_stage = Stages.Aiming;

		StartNoseRotation ();
		
		if (!cachedTransform) {
			cachedTransform = transform;
		}
		
		float maxFiringAngle = maxRotationAngle * 0.5f;
		
		for(int i = 0; i < targetsToArquire; i++)
		{
			Vector3 targetPosition = LevelController.Instance.GetDronePosition();
			
			Vector3 targetDir = targetPosition - cachedTransform.position;		
			
			float angleBetween = Vector3.Angle (cachedTransform.forward, targetDir);
			
			// A sample outside half of maxRotationAngle leaves its slot without a live mark, and
			// FireRays skips slots that compare equal to null.
			if(angleBetween <= maxFiringAngle)
			{
				GameObject targetMark = Instantiate(targetMarkPrefab, targetPosition, Quaternion.identity) as GameObject;
				
				aquiredTargets[i] = targetMark;
			}

			yield return waitTimeBetweenAim;
		}

		StartCoroutine (FireRays ());
	}

	protected IEnumerator FireRays ()
	{
		_stage = Stages.Firing;

		for (int i = 0; i < aquiredTargets.Length; i++) 
		{
			if (aquiredTargets[i] != null) {
				
				GameObject ray = Instantiate(ammunition, mainRayPoint.transform.position, Quaternion.identity) as GameObject;
						
				ray.transform.parent = mainRayPoint.transform;
				
				Beam beam = ray.GetComponent<Beam>();
				
				beam.Seek(aquiredTargets[i].transform);
				
				// The mark is only hidden here; Cool destroys every mark after the last shot.
				aquiredTargets[i].SetActive(false);
			}
			
			yield return waitTimeBetweenShots;
		}

		StartCoroutine (Cool ());
	}

	protected IEnumerator Cool ()
	{
		_stage = Stages.Cooling;

		StopNoseRotation ();
		mainRayPoint.Stop ();

		leftRenderer.Stop ();
		rightRenderer.Stop ();

		// Also called from OnDestroy, so marks do not outlive the gun if it is destroyed
		// mid-cycle.
		DestroyTargetMarks ();

		yield return waitTimeToCool;

		_stage = Stages.Idle;
		
		if(autoFire){
			Fire ();
		}
	}

	protected override IEnumerator TemporaryDeactivate (float timeDeactivated)
	{
        yield return null;
	}

	private void StartNoseRotation()
	{
		// Resuming from the saved stopTime keeps the nose rotation continuous across cycles, and
		// Sample applies that pose at once.
		noseRotationAnim ["rotate"].time = stopTime;
		noseRotationAnim.Sample();
		noseRotationAnim.Play();
	}
	
	private void StopNoseRotation()
	{
		stopTime = noseRotationAnim ["rotate"].time;
		noseRotationAnim.Stop();
	}

	private void DestroyTargetMarks ()
	{
		// Covers OnDestroy running before Start has created the array.
		if (aquiredTargets == null || aquiredTargets.Length == 0) 
		{
			return;
		}

		for (int i = 0; i < aquiredTargets.Length; i++) 
		{
			Destroy(aquiredTargets[i]);
		}
	}
}
