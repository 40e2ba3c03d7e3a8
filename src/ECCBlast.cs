using UnityEngine;

/// <summary>
/// The energy canceling cannon's shot: ammo tagged "PlayerECC" that passes through enemies (no
/// damage) and jams the weapons of what it touches for effectTime seconds.
/// </summary>
public class ECCBlast : Ammo
{
	public float effectTime = 3f;
}
