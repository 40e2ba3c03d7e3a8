using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Button class of a special weapon.
/// </summary>
public class SpecialWeaponButton : MonoBehaviour {

	/// <summary>
	/// Enum with possible button status.
	/// </summary>
	public enum Status  {
		Cooldown,
		Ready
	}
	
	private bool btnEnabled = false;
	/// <summary>
	/// Current status of button.
	/// </summary>
	protected Status btnStatus = Status.Ready;
	/// <summary>
	/// Location where the grey icon will be displayed.
	/// </summary>
	public UISprite inactiveIconLocation;
	/// <summary>
	/// Location where the blue icon will be displayed.
	/// </summary>
	public UISprite activeIconLocation;
	/// <summary>
	/// Upgrade Level label.
	/// </summary>
	public UILabel upgradeLevel;
	/// <summary>
	/// Rounds Left label.
	/// </summary>
	public UILabel roundsLeft;
	/// <summary>
	/// Name of the icon that will be displayed when button is disabled.
	/// </summary>
	protected string inactiveIconName;
	/// <summary>
	/// Name of the icon that will be displayed when button is ready to be used.
	/// </summary>
    protected string activeIconName;
    /// <summary>
    /// Weapon Identifier
    /// </summary>
    protected string weaponCode;
	/// <summary>
	/// List with special weapons handled by this button.
	/// </summary>
	protected List<SpecialWeapon> specialWeapons = new List<SpecialWeapon>();
    /// <summary>
    /// Time in seconds of how long the cooldown should take
    /// </summary>
    protected float cooldownTime = 0;
	/// <summary>
	/// Time in seconds that has passed since the cooldown started to count.
	/// </summary>
	protected float cooldownTimeElapsed = 0;	

	private void Start() {
		this.inactiveIconLocation.spriteName = this.inactiveIconName;
		this.activeIconLocation.spriteName = this.activeIconName;
	}

	private void OnDestroy() {
		Messenger.RemoveListener(this.weaponCode + "Charges Updated", UpdateChargesLeft);
		Messenger<int>.RemoveListener(this.weaponCode + "Special Weapon Upgraded", OnWeaponUpgraded);
		if(this.btnEnabled) {
			Messenger<float>.RemoveListener(this.weaponCode + "Special Weapon Fired", OnWeaponFired);
		}
	}

	/// <summary>
	/// Runs every frame but only advances while in Cooldown. The fill is drawn only when the button
	/// is enabled, so a disabled button keeps the empty icon set by DisableButton.
	/// </summary>
	private void Update() {
		if(this.btnStatus == Status.Cooldown) {
			this.cooldownTimeElapsed+=Time.deltaTime;
			if(this.cooldownTimeElapsed < this.cooldownTime) {
				if(this.btnEnabled) {
					// The fill grows from 0 to 1 over the cooldown. For example, 1.5 s elapsed of
					// a 3 s cooldown gives a fill of 0.5.
					this.activeIconLocation.fillAmount = this.cooldownTimeElapsed/this.cooldownTime;
				}
			} else {
				// The button returns to Ready only once every mounted weapon reports ready. Until
				// then it stays in Cooldown and this check runs again each frame.
				if(CheckWeaponsReadiness()) {
					this.btnStatus = Status.Ready;
					this.activeIconLocation.fillAmount = 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Add an special weapon to the button.
	/// </summary>
	/// <param name="specialWeapon">Special weapon to be added.</param>
	/// <param name="weaponCode">Weapon code so that the button can listen to events on the class.</param>
	/// <param name="inactiveButtonIconName">Name of inactive icon.</param>
	/// <param name="activeButtonIconName">Name of active icon.</param>
	public void MountSpecialWeapon(SpecialWeapon specialWeapon, string weaponCode, string inactiveButtonIconName, string activeButtonIconName) {
		// Each call adds one more weapon to the list and overwrites the icons and weaponCode. The
		// HUD mounts on a button only weapons of its code, which it listens to from the first.
		this.specialWeapons.Add(specialWeapon);
		this.inactiveIconName = inactiveButtonIconName;
		this.inactiveIconLocation.spriteName = this.inactiveIconName;
		this.activeIconName = activeButtonIconName;
		this.activeIconLocation.spriteName = this.activeIconName;
		this.weaponCode = weaponCode;
		// The label is filled before subscribing so it shows the current charges even if no
		// "Charges Updated" event ever arrives.
		UpdateChargesLeft();
		if(this.specialWeapons.Count == 1) {
			Messenger.AddListener(this.weaponCode + "Charges Updated", UpdateChargesLeft);
			Messenger<int>.AddListener(this.weaponCode + "Special Weapon Upgraded", OnWeaponUpgraded);
		}
	}
	
	/// <summary>
	/// Check if all the special weapons are ready so that the button can be turned to possible to be used.
	/// </summary>
	/// <returns><c>true</c>, if all special weapons are ready, <c>false</c> otherwise.</returns>
	protected bool CheckWeaponsReadiness() {
		// An empty list counts as ready.
		foreach(SpecialWeapon specWeapon in this.specialWeapons) {
			if(!specWeapon.IsSpecialReady()) {
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Fires the weapon manually.
	/// </summary>
	public void ManualFire() {
		OnClick();
	}

	/// <summary>
	/// If button clicked, start the special weapon.
	/// </summary>
	protected void OnClick() {
        // Clicks during cooldown are ignored. This does not check btnEnabled, so a Ready button
        // fires even before any upgrade event has enabled it.
        if (this.btnStatus == Status.Ready)
        {
			foreach(SpecialWeapon specWeapon in this.specialWeapons) {
				specWeapon.FireSpecial();
			}
		}
	}

	protected void EnableButton() {
		// The fired event is only heard while the button is enabled, so weapons fired while it is
		// disabled never start the cooldown display.
		Messenger<float>.AddListener(this.weaponCode + "Special Weapon Fired", OnWeaponFired);
        this.activeIconLocation.fillAmount = 1;
		this.btnEnabled = true;
	}

	protected void DisableButton() {
		Messenger<float>.RemoveListener(this.weaponCode + "Special Weapon Fired", OnWeaponFired);
        this.activeIconLocation.fillAmount = 0;
		this.btnEnabled = false;
	}

	protected void UpdateChargesLeft() {
		// Only the first mounted weapon's charges are shown. This throws if nothing has been
		// mounted yet.
		if(this.specialWeapons[0] != null) {
			string chargeText = "*";
			int chargeInt = this.specialWeapons[0].GetChargesLeft();
			// A count of -1 is shown as "*".
			if(chargeInt != -1)  {
				chargeText = chargeInt.ToString();
			}
			roundsLeft.text = chargeText;
		}
	}

	protected void OnWeaponUpgraded(int newUpgradeLevel) {
		if(newUpgradeLevel > 0) {
			// The guard keeps a repeated upgrade from subscribing OnWeaponFired twice.
			if(!btnEnabled) {
				EnableButton();
			}
		} else {
			DisableButton();
		}
		this.upgradeLevel.text = GetUpgradeLevelText(newUpgradeLevel);
	}

	protected void OnWeaponFired(float cooldownTime) {
		this.btnStatus = Status.Cooldown;
		this.cooldownTime = cooldownTime;
		this.cooldownTimeElapsed = 0;
	}
    
	public string GetWeaponCode() {
		return this.weaponCode;
	}

	/// <summary>
	/// Levels 0 and anything outside 1 to 5 both show "-".
	/// </summary>
	protected string GetUpgradeLevelText(int upgradeLevel) {
		switch(upgradeLevel) {
			case 0:		return "-";
			case 1: 	return "I";
			case 2: 	return "II";
			case 3: 	return "III";
			case 4: 	return "IV";
			case 5: 	return "V";
			default: 	return "-";
		}
	}
}
