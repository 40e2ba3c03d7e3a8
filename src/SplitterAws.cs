/*
 * Switches the primary and secondary weapon groups with the boss's fight mode and never touches
 * the main group. Idle stops both groups, engaged starts the primaries, and about-to-die starts
 * the secondaries. Overloaded starts only those secondaries that are not already auto-firing.
 */
using UnityEngine;

public class SplitterAWS : BossAdvancedWeaponSystem 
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
		foreach (AdvancedWeapon primaryWeapon in primaryWeapons) {
			primaryWeapon.StopAutoFire();
			primaryWeapon.autoFire = false;
		}
		foreach (AdvancedWeapon secondaryWeapon in secondaryWeapons) {
			secondaryWeapon.StopAutoFire();
			secondaryWeapon.autoFire = false;
		}
	}
	
	void StartEngagedMode()
	{
		foreach (AdvancedWeapon primaryWeapon in primaryWeapons) {
			primaryWeapon.autoFire = true;
			primaryWeapon.StartAutoFire();
		}
	}
	
	void StartAboutToDieMode()
	{
		foreach (AdvancedWeapon secondaryWeapon in secondaryWeapons) {
			secondaryWeapon.autoFire = true;
			secondaryWeapon.StartAutoFire();
		}
	}
	
	void StartOverloadedMode()
	{
		foreach (AdvancedWeapon secondaryWeapon in secondaryWeapons) {
			// A secondary already running since about-to-die is left alone rather than being fired
			// again.
			if(!secondaryWeapon.autoFire)
			{
				secondaryWeapon.autoFire = true;
				secondaryWeapon.StartAutoFire();
			}
		}
	}
}
