/*
 * Equipment pickup that marks itself as ForceShield during Awake.
 */
using UnityEngine;

public class ForceShieldActivator : Equipment {

	// Unity
	void Awake () {
		this.type = EquipmentType.ForceShield;
	}
}
