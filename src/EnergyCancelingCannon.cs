using UnityEngine;
using System.Collections;

/// <summary>
/// The gunship's energy canceling cannon, a special-only weapon: it fires one ECCBlast (ammoPrefab)
/// from its barrel, which jams the weapons of what it passes through. Each upgrade level lengthens
/// the jam by effectTimePerLevel.
/// </summary>
public class EnergyCancelingCannon : Weapon, SpecialWeapon {

	public Transform barrel;
	public float effectTimePerLevel = 2f;
	public float specialRechargingTime;
	public int buttonPosition;

	protected bool specialRecharging;

	private string fireBroadcastCode;
	private string upgradeBroadcastCode;

	protected override void Awake() {
		base.Awake();
		maxUpgradeLevel = 3;

		fireBroadcastCode = weaponCode + "Special Weapon Fired";
		upgradeBroadcastCode = weaponCode + "Special Weapon Upgraded";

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

			GameObject blastObj = GetAmmo(barrel.position, barrel.rotation);
			ECCBlast blast = blastObj.GetComponent<ECCBlast>();
			blast.effectTime = effectTimePerLevel * currentUpgradeLevel;
			blast.Fly(currentAmmoMovementSpeed);

			StartCoroutine(RechargeSpecial());
		}
	}

	public IEnumerator RechargeSpecial() {
		specialRecharging = true;
		yield return new WaitForSeconds(specialRechargingTime);
		specialRecharging = false;
	}

	public bool IsSpecialReady() {
		return currentUpgradeLevel > 0 && !specialRecharging;
	}

	public override void ApplyUpgrade() {
		currentUpgradeLevel++;
		Messenger<int>.Broadcast(upgradeBroadcastCode, currentUpgradeLevel);
	}

	/// <summary>
	/// -1 tells the HUD this weapon has no charge count.
	/// </summary>
	public int GetChargesLeft() {
		return -1;
	}
}
