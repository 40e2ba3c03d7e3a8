/*
 * The main objective holds only while the escorted ship exists; a destroyed or unset ship fails
 * it.
 */
using UnityEngine;

public class ShipEscortObjective : BasicSurvivalObjective {
	
	public Destructible shipToScort;
	
	public override bool HasAccomplishedMainObjective() {
		if(!shipToScort) {
			return false;
		} else {
			return true;
		}
	}
}
