/*
 * Switches the boss's weapon groups as its fight mode changes. Idle stops all three groups, and
 * engaged changes nothing. About-to-die starts the primary group, and overloaded starts the
 * primaries plus any secondaries that are not yet auto-firing.
 */
using UnityEngine;

public class DefenseGridAWS : BossAdvancedWeaponSystem 
{
	public override void OnFightModeChange()
	{
		switch (currentFightMode) {
		case Boss.FightMode.Idle:
			StartIdleMode();
			break;
		case Boss.FightMode.Engaged:
			StartEngagedMode();
			break;
		case Boss.FightMode.AbouToDie:
			StartAboutToDieMode();
			break;
		case Boss.FightMode.Overloaded:
			StartOverloadedMode();
			break;
		}
	}
	
	void StartIdleMode()
	{
		foreach (AdvancedWeapon mainWeapon in mainWeapons) {
			mainWeapon.StopAutoFire();
			mainWeapon.autoFire = false;
		}
		foreach (AdvancedWeapon primaryWeapon in primaryWeapons) {
			primaryWeapon.StopAutoFire();
			primaryWeapon.autoFire = false;
		}
		foreach (AdvancedWeapon secondaryWeapon in secondaryWeapons) {
			secondaryWeapon.StopAutoFire();
			secondaryWeapon.autoFire = false;
		}
	}
	
	/// <summary>
	/// Empty: entering engaged leaves every group's auto-fire as it was, so primaries only start
	/// firing from about-to-die or overloaded onward.
	/// </summary>
	void StartEngagedMode()
	{

	}
	
	void StartAboutToDieMode()
	{
		foreach (AdvancedWeapon primaryWeapon in primaryWeapons) {
			primaryWeapon.autoFire = true;
			primaryWeapon.StartAutoFire();
		}
	}
	
	void StartOverloadedMode()
	{
		foreach (AdvancedWeapon primaryWeapon in primaryWeapons) {
			primaryWeapon.autoFire = true;
			primaryWeapon.StartAutoFire();
		}
		
		// Secondaries already auto-firing keep their cycle and are not started a second time.
		foreach (AdvancedWeapon secondaryWeapon in secondaryWeapons) {
			if(!secondaryWeapon.autoFire)
			{
				secondaryWeapon.autoFire = true;
				secondaryWeapon.StartAutoFire();
			}
		}
	}
}
