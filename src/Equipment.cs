/*
 * Pickup base exposing the equipment kind that a subclass sets in type.
 */
using UnityEngine;

public abstract class Equipment : Collectible {
	
	public enum EquipmentType {
		ForceShield,
		RepairBots
	}
	
	protected EquipmentType type;
	
	public EquipmentType Get() {
		return this.type;
	}
}
