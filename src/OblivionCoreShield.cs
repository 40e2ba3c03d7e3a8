/*
 * A destructible shield piece that tells the OblivionCore on its main destructible's object when
 * it is destroyed, before normal death handling runs.
 */
using UnityEngine;

public class OblivionCoreShield : DestructiblePart {
	private OblivionCore oblivionCore;

	#region Unity callbacks
	protected override void Start() {
		base.Start();
		oblivionCore = mainDestructible.gameObject.GetComponent<OblivionCore>();
	}
	#endregion
	
	#region Specialized death
	protected override void Die(string damagerName) {
		oblivionCore.OnShieldDestruction();
		base.Die (damagerName);
	}
	#endregion
}
