using UnityEngine;
using System.Collections;

/// <summary>
/// One ray of the Oblivion core's grid: a damager (tag "EnemyDamager") whose collider and visual
/// are on only while it fires. Drone damage from "DMG-GRID-RAY" marks the Grid Dancer statistic.
/// </summary>
public class GridRay : Damager {

	public GameObject rayFx;

	protected override void Awake() {
		base.Awake();
		if(string.IsNullOrEmpty(damagerCode)) {
			damagerCode = "DMG-GRID-RAY";
		}
		SetRay(false);
	}

	public void FireTimed(int seconds) {
		StartCoroutine(FireTimedRoutine(seconds));
	}

	protected IEnumerator FireTimedRoutine(int seconds) {
		SetRay(true);
		yield return new WaitForSeconds(seconds);
		SetRay(false);
	}

	protected void SetRay(bool on) {
		collider.enabled = on;
		if(rayFx) {
			rayFx.SetActive(on);
		}
	}

	/// <summary>
	/// The ray is not used up by a hit.
	/// </summary>
	public override void OnTargetHit(Transform hitLocation = null) {
	}
}
