/*
 * Repair equipment pickup, typed in Awake, that is consumed by Player- or NPC-tagged colliders
 * after playing its sound.
 */
using UnityEngine;

public class RepairBots : Equipment {

	public int repairPoints = 10;

	void Awake() {
		this.type = EquipmentType.RepairBots;
	}

	protected override void OnTriggerEnter(Collider col) {
		if(col.CompareTag("Player") || col.CompareTag ("NPC")) {
			
			if(this.collectSound != null) {
				SoundManager.PlaySFX(this.collectSound);
			}
			
			Destroy(this.gameObject);
		}
	}
}
