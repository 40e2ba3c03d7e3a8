using UnityEngine;

/// <summary>
/// The bomb launcher's ammo: Fly sends it straight at a locked target, Drop lets it fall from a push of the given
/// force. It explodes (hit effect, then gone) on the target that takes its hit or on the ground ("Terrain").
/// </summary>
public class Bomb : Ammo
{
	/// <summary>
	/// Damager code of the player's bomb; kills by a damager whose code starts with it (the bomb, its blast
	/// "DMG-BOMB-SHOCKWAVE") count as bombed.
	/// </summary>
	public const string PlayerBombCode = "DMG-BOMB";

	public float gravity = 9.81f;

	protected Vector3 velocity;
	protected bool falling;

	public void Drop(float force)
	{
		Fly(0f);
		velocity = cachedTransform.forward * force;
		falling = true;
	}

	protected override void Update()
	{
		if (flying && falling)
		{
			velocity -= Vector3.up * gravity * Time.deltaTime;
			cachedTransform.position += velocity * Time.deltaTime;
		}
		base.Update();
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("Terrain"))
		{
			OnTargetHit();
		}
	}
}
