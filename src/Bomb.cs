using UnityEngine;

/// <summary>
/// The bomb launcher's ammo: Fly sends it straight at a locked target, Drop lets it fall from a
/// push of the given force. It explodes (hit effect, then gone) on the target that takes its hit or
/// on the ground ("Terrain").
/// </summary>
public class Bomb : Ammo
{
	/// <summary>
	/// Damager code of the player's bomb; kills by a damager whose code starts with it (the bomb,
	/// its blast "DMG-BOMB-SHOCKWAVE") count as bombed.
	/// </summary>
	public const string PLAYER_BOMB_CODE = "DMG-BOMB";

	/// <summary>
	/// Falls under physics from a push of the given force on its rigidbody.
	/// </summary>
	public void Drop(float force)
	{
		Fly(0f);
		rigidbody.AddForce(cachedTransform.forward * force);
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("Terrain"))
		{
			OnTargetHit();
		}
	}
}
