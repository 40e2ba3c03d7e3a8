/*
 * Scales each asteroid by a random factor between minSize and maxSize at start and destroys it
 * after autoDestructTimer seconds.
 */
using UnityEngine;

public class EnemyAsteroid : SpaceObject
{
	public float minSize;

	public float maxSize;

	private float size;

	public float autoDestructTimer = 20f;

	protected override void Start()
	{
		base.Start();
		size = Random.Range(minSize, maxSize);
		base.transform.localScale *= size;
		Object.Destroy(base.gameObject, autoDestructTimer);
	}
}
