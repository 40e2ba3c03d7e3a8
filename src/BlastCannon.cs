using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The fighter's nova cannon, a special-only weapon. Each upgrade adds one charge (charges are the
/// upgrade level) and each blast spends one: every live enemy within blastRadius takes the blast's
/// damage, which destroys all but the toughest.
/// </summary>
public class BlastCannon : Weapon, SpecialWeapon {

	public string targetTag = "Enemy";
	public float blastRadius = 60f;
	/// <summary>
	/// Seconds the blast effect (ammoPrefab) stays before it is removed.
	/// </summary>
	public float blastLifetime = 1f;
	public float specialRechargingTime;
	public int buttonPosition;

	protected bool specialRecharging;

	private string fireBroadcastCode;
	private string upgradeBroadcastCode;
	private string chargesBroadcastCode;

	protected override void Awake() {
		base.Awake();
		maxUpgradeLevel = 3;

		fireBroadcastCode = weaponCode + "Special Weapon Fired";
		upgradeBroadcastCode = weaponCode + "Special Weapon Upgraded";
		chargesBroadcastCode = weaponCode + "Charges Updated";

		if(HUDController.Instance) {
			HUDController.Instance.AddSpecialButton(this, weaponCode, buttonPosition);
		}
	}

	public override void Fire() {
		Debug.LogError("This Weapon don't have a commmon Fire() mode.");
	}

	public void FireSpecial() {
		if(IsSpecialReady()) {
			Messenger<float>.Broadcast(fireBroadcastCode, specialRechargingTime);

			int destroyed = Blast();
			Messenger<int>.Broadcast("Nova Blast Fired", destroyed);
			Messenger.Broadcast("Used Blast Cannon");

			ConsumeCharge();
			StartCoroutine(RechargeSpecial());
		}
	}

	/// <summary>
	/// The blast object (ammoPrefab: a Damager with a collider, not tagged as a player damager, so
	/// physics does not hit twice) is handed to each target's Destructible.OnDamagerHit, the path
	/// of damagers that are not used up. Targets already dead are skipped; the count is those the
	/// blast killed.
	/// </summary>
	protected int Blast() {
		Vector3 position = transform.position;
		GameObject blast = Instantiate(ammoPrefab, position, transform.rotation) as GameObject;
		List<Transform> targets = WeaponUtil.AquireTargets(position, blastRadius, targetTag, true);

		int destroyed = 0;
		foreach(Transform target in targets) {
			Destructible destructible = target.GetComponent<Destructible>();
			if(destructible && destructible.IsAlive()) {
				target.gameObject.SendMessage("OnDamagerHit", blast.collider, SendMessageOptions.DontRequireReceiver);
				if(!destructible.IsAlive()) {
					destroyed++;
				}
			}
		}

		Destroy(blast, blastLifetime);
		return destroyed;
	}

	public bool IsSpecialReady() {
		return currentUpgradeLevel > 0 && !specialRecharging;
	}

	/// <summary>
	/// The level is the charge count, so the last charge turns the special off until the next
	/// upgrade.
	/// </summary>
	protected void ConsumeCharge() {
		currentUpgradeLevel--;
		Messenger.Broadcast(chargesBroadcastCode);
		Messenger<int>.Broadcast(upgradeBroadcastCode, currentUpgradeLevel);
	}

	public IEnumerator RechargeSpecial() {
		specialRecharging = true;
		yield return new WaitForSeconds(specialRechargingTime);
		specialRecharging = false;
	}

	public override void ApplyUpgrade() {
		currentUpgradeLevel++;
		Messenger<int>.Broadcast(upgradeBroadcastCode, currentUpgradeLevel);
		Messenger.Broadcast(chargesBroadcastCode);
	}

	public int GetChargesLeft() {
		return currentUpgradeLevel;
	}
}
