/*
 * Drives a boss core that spins, rises and then changes behaviour as its hit points fall. Engage
 * starts the spin and the rise. Only after ElevateRoutine finishes does EvaluateDamage map the
 * remaining hit-point percentage to a CoreState, and ChangeState then applies that state's
 * one-time effects. The shared cycling flag stops Update from starting a new pulse coroutine while
 * one is still playing. The critical states chain a break-up of the protection pieces, an
 * explosion and a repeating ray barrage.
 */
using UnityEngine;
using System.Collections;

public class OblivionCoreMain : DestructiblePart {
	public enum CoreState {
		Idle,
		Pulsing,
		PulsingFast,
		CriticalMassStage1,
		CriticalMassStage2
	}
	public CoreState coreState;
	public GameObject coreExplosionPrefab;
	public GameObject[] outerProtection;
	public GameObject innerCoreSprays;
	public float elevationHeight;
	public float elevationTime;
	public float rotationSpeed = 1f;
	private Vector3 basicRotationVect = new Vector3 (0, 1, 0);
	private GridRay[] rays;
	private bool engaged;
	private bool elevated;
	private int maxHitPoint;

	//cached things
	private Transform cachedTransform;

	private bool cycling;

	#region Unity callbacks
	protected override void Awake () {
		base.Awake();
		// Read after base.Awake so the starting hit points become the 100% reference for
		// EvaluateDamage.
		maxHitPoint = currentHitPoint;
		cachedTransform = transform;
	}

	protected override void Start() {
		base.Start();
		rays = GetComponentsInChildren<GridRay>();
	}

	void Update() {
		if( engaged ) {
			// The spin is in degrees per second around basicRotationVect, and that vector's length
			// also scales it, so the random axis set in CriticalMassStage2 turns faster.
			cachedTransform.Rotate(basicRotationVect * rotationSpeed * Time.deltaTime);
			EvaluateDamage();
			// The critical states have no case here, so animation-driven pulsing stops once they
			// are reached.
			if( elevated && !cycling ) {
				switch( coreState ) {
				case CoreState.Pulsing:
					Pulse();
					break;
				case CoreState.PulsingFast:
					PulseFast();
					break;
				}
			}
		}
	}
	#endregion

	#region Taking damage
	private void EvaluateDamage() {
		if( !elevated ) {
			return;
		}

		// Example: 59 of 100 hit points gives 59, which selects PulsingFast.
		float percentage = currentHitPoint * 100 / maxHitPoint;

		// Each branch fires only when entering its band, so the ChangeState effects, including the
		// rotationSpeed multipliers, apply once per entry. A large hit can skip a band: going from
		// 70% to 10% leads straight to CriticalMassStage2, with no protection break-up or rays.
		if( percentage >= 60 && coreState != CoreState.Pulsing ) {
			ChangeState( CoreState.Pulsing );
		} else if( percentage >= 30 && percentage < 60  && coreState != CoreState.PulsingFast ) {
			ChangeState( CoreState.PulsingFast );
		} else if( percentage >= 15 && percentage < 30 && coreState != CoreState.CriticalMassStage1 ) {
			ChangeState( CoreState.CriticalMassStage1 );
		} else if( percentage < 15 && coreState != CoreState.CriticalMassStage2 ) {
			ChangeState( CoreState.CriticalMassStage2 );
		}
	}

	private void ChangeState( CoreState newState ) {
		coreState = newState;
		switch( newState ) {
		case CoreState.Pulsing:
			innerCoreSprays.SetActive( true );
			break;
		case CoreState.PulsingFast:
			// The multipliers compound: starting from 1, fast pulsing gives 3, stage 1 gives 2.25
			// and stage 2 gives about 2.81.
			rotationSpeed *= 3;
			break;
		case CoreState.CriticalMassStage1:
			ExplodeProtection();
			rotationSpeed *= .75f;
			// The rays start three seconds after the protection begins to break up.
			Invoke("FireRays", 3);
			break;
		case CoreState.CriticalMassStage2:
			rotationSpeed *= 1.25f;
			// Integer Random.Range excludes its maximum, so each axis component is 1 or 2.
			basicRotationVect = new Vector3( Random.Range(1, 3), Random.Range(1, 3), Random.Range(1, 3) );
			break;
		}
	}
	#endregion

	#region Engagement
	public void Engage() {
		engaged = true;
		Elevate();
	}

	void Elevate() {
		StartCoroutine(ElevateRoutine());
	}

	IEnumerator ElevateRoutine() {
		Vector3 currentPosition = cachedTransform.localPosition;
		cachedTransform.localPositionTo( elevationTime, new Vector3(currentPosition.x, elevationHeight, currentPosition.z) );

		// Waits for the same time the move takes before allowing damage evaluation.
		yield return new WaitForSeconds(elevationTime);

		Destroy(collider);
		elevated = true;
	}
	#endregion

	#region Pulses
	private void Pulse() {
		StartCoroutine(PulseRoutine());
	}

	IEnumerator PulseRoutine() {
		cycling = true;
		animation.CrossFade("pulse");
		yield return new WaitForSeconds( animation.GetClip("pulse").length );
		cycling = false;
	}

	private void PulseFast() {
		StartCoroutine(PulseFastRoutine());
	}

	IEnumerator PulseFastRoutine() {
		cycling = true;
		animation.CrossFade("core_expansion");
		// The cycling flag stays set for three expansion clip lengths plus one collapse, which
		// blocks new pulses.
		yield return new WaitForSeconds( animation.GetClip("core_expansion").length * 3 );
		animation.CrossFade("core_collapse");
		yield return new WaitForSeconds( animation.GetClip("core_collapse").length );
		cycling = false;
	}
	#endregion

	#region Critcal
	private void ExplodeProtection() {
		StartCoroutine(ExplodeProtectionRoutine());
	}

	IEnumerator ExplodeProtectionRoutine() {
		animation.CrossFade("core_collapse");
		yield return new WaitForSeconds( animation.GetClip("core_collapse").length );
		animation.Stop();
		animation.enabled = false;
		
		for( int i = 0; i < outerProtection.Length; i++ ) {
			RagdollPart rd = outerProtection[i].AddComponent<RagdollPart>();
			rd.useGravity = true;
			// The integer range gives 5 to 9.
			rd.partDestructTimer = Random.Range(5, 10);
			rd.ActivatePart();
			outerProtection[i].tag = "EnemyDamager";
			// Each piece is unparented before the force is applied, so it no longer follows the
			// core's rotation.
			outerProtection[i].transform.parent = null;
			outerProtection[i].rigidbody.AddExplosionForce( 750, cachedTransform.position, 20 );
		}

		Instantiate( coreExplosionPrefab, cachedTransform.position, Quaternion.identity );
	}

	private void FireRays() {
		StartCoroutine(FireRaysRoutine());
	}

	IEnumerator FireRaysRoutine() {
		for( int i = 0; i < rays.Length; i++ ) {
			// Each ray gets 4 or 5, and the integer wait below is always 1 second.
			rays[i].FireTimed( Random.Range(4,6) );
			yield return new WaitForSeconds( Random.Range(1, 2) );
		}

		// Restarts from the first ray, so the barrage repeats for as long as this component keeps
		// running coroutines.
		StartCoroutine(FireRaysRoutine());
	}
	#endregion

	#region Specialized death
	protected override void Die(string damagerName) {
		// Spawns the same explosion prefab used when the protection breaks.
		Instantiate( coreExplosionPrefab, cachedTransform.position, Quaternion.identity );
		base.Die (damagerName);
	}
	#endregion
}
