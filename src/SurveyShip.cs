/*
 * Scripts a survey ship's flight. TakeOff plays the take-off effects, lifts the ship ten units
 * over three seconds and then cruises. Cruise turns on the inherited random roaming. Land and
 * Escape stop roaming, cancel running tweens and fly to world positions captured once in Start.
 * Damage from one bomb shockwave also flags the mission statistic.
 */
using System.Collections;
using UnityEngine;

public class SurveyShip : NpcShip
{
	public Transform landingPosition;

	public Transform escapePosition;

	private SurveyShipFXController fxController;

	private Vector3 landindWorldPosition = Vector3.zero;

	private Vector3 escapeWorldPosition = Vector3.zero;

	protected override void Start()
	{
		base.Start();
		fxController = GetComponent<SurveyShipFXController>();
		if ((bool)landingPosition)
		{
			// Positions are copied here, so later moves of the marker objects do not change the
			// targets, and a missing marker leaves the target at the world origin.
			landindWorldPosition = landingPosition.position;
		}
		if ((bool)escapePosition)
		{
			escapeWorldPosition = escapePosition.position;
		}
	}

	public void Cruise()
	{
		autoMove = true;
		fxController.CruiseFX();
		MoveToCruisePosition();
	}

	public void TakeOff()
	{
		StartCoroutine(TakeOffRoutine());
	}

	private IEnumerator TakeOffRoutine()
	{
		fxController.TakeOffFX();
		yield return new WaitForSeconds(0.5f);
		LiftOff();
		yield return new WaitForSeconds(3f);
		Cruise();
	}

	private void LiftOff()
	{
		Vector3 newPosition = base.transform.localPosition;
		newPosition += new Vector3(0f, 10f, 0f);
		MoveTo(3f, newPosition);
	}

	public void Land()
	{
		autoMove = false;
		Go.killAllTweensWithTarget(base.transform);
		StartCoroutine(LandingRoutine());
	}

	private IEnumerator LandingRoutine()
	{
		MoveTo(movementTime * 2f, landindWorldPosition, false);
		// With movementTime 5 the tween takes 10 seconds, so the landing effects start at 9
		// seconds, one second before it ends.
		yield return new WaitForSeconds(movementTime * 2f - 1f);
		fxController.LandFX();
	}

	public void Escape()
	{
		autoMove = false;
		base.collider.enabled = false;
		Go.killAllTweensWithTarget(base.transform);
		StartCoroutine(EscapeRoutine());
	}

	private IEnumerator EscapeRoutine()
	{
		MoveTo(movementTime * 2f, escapeWorldPosition, false, true);
		yield return new WaitForSeconds(movementTime * 2f - 1f);
	}

	protected override void TakeDamage(int damage, string damagerName)
	{
		if (damagerName == "DMG-ALIEN-BOMB-SHOCKWAVE")
		{
			LevelController.Instance.GetMissionStatistic().NpcShipBombed = true;
		}
		base.TakeDamage(damage, damagerName);
	}
}
