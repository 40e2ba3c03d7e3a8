/*
 * Turns boss weapon groups on and off as the boss's fight mode changes. OnFightModeChange reads
 * the inherited currentFightMode and calls one Start...Mode method, which sets the autoFire flag
 * on the inherited main, primary and secondary weapon lists and starts or stops their auto fire.
 * Idle stops every group, engaged starts main and primary weapons, and both about-to-die and
 * overloaded bring in the secondary group.
 */
using UnityEngine;

public class CyclopAWS : BossAdvancedWeaponSystem 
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
		// Secondaries are stopped here as well, so going back to idle after an about-to-die or
		// overloaded phase silences every group.
		foreach (AdvancedWeapon secondaryWeapon in secondaryWeapons) {
			secondaryWeapon.StopAutoFire();
			secondaryWeapon.autoFire = false;
		}
	}
	
	void StartEngagedMode()
	{
		foreach (AdvancedWeapon mainWeapon in mainWeapons) {
			mainWeapon.autoFire = true;
			mainWeapon.StartAutoFire();
		}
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
			// Only secondaries that are not already auto-firing are started, so one already
			// running since about-to-die is not fired again.
			if(!secondaryWeapon.autoFire)
			{
				secondaryWeapon.autoFire = true;
				secondaryWeapon.StartAutoFire();
			}			
		}
	}
}
