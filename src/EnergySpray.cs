/*
 * Cycles a damaging spray while enabled. The particles start, the collider turns on half a second
 * later, both stop after another 1.5 seconds, and a new cycle begins two seconds after that, so
 * each cycle lasts four seconds. Disabling stops the cycle and the spray.
 */
using System.Collections;
using UnityEngine;

public class EnergySpray : Damager
{
	public ParticleSystem sprayFx;

	private Collider sprayCollider;

	protected override void Awake()
	{
		base.Awake();
		sprayCollider = base.collider;
		sprayCollider.enabled = false;
	}

	private void OnEnable()
	{
		DeactivateSpray();
		StartCoroutine("CycleSpray");
	}

	private void OnDisable()
	{
		StopCoroutine("CycleSpray");
		DeactivateSpray();
	}

	public void DeactivateSpray()
	{
		sprayCollider.enabled = false;
		sprayFx.Stop();
	}

	public override void OnTargetHit(Transform hitLocation = null)
	{
	}

	private IEnumerator CycleSpray()
	{
		sprayFx.Play();
		yield return new WaitForSeconds(0.5f);
		sprayCollider.enabled = true;
		yield return new WaitForSeconds(1.5f);
		DeactivateSpray();
		yield return new WaitForSeconds(2f);
		StartCoroutine("CycleSpray");
	}
}
