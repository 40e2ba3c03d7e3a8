/*
 * Plays a death sequence on start: an optional rotation tween, a random minor effect at each fx
 * point after random delays, then a final explosion, camera shake and, a second later,
 * destruction.
 */
using UnityEngine;
using System.Collections;

public class DeathSequenceController : MonoBehaviour
{
	public bool driffit;
	public float minFxDelay = 0.2f;
	public float maxFxDelay = 0.5f;
	public GameObject[] minorFXs;
	public Transform[] fxPoints;
	public GameObject finalExplosion;
	public Transform finalExplosionPoint;

	protected Transform cachedTransform;
	
	
	protected virtual void Start()
	{
		cachedTransform = transform;
		
		// Without a set point, the final explosion uses the object's own position.
		if (!finalExplosionPoint)
			finalExplosionPoint = cachedTransform;
		
		StartCoroutine(StartExplosionSequence());
	}

	protected virtual IEnumerator StartExplosionSequence()
	{
		if (driffit)
		{
			cachedTransform.eularAnglesTo(10, new Vector3(cachedTransform.rotation.eulerAngles.x - 10, cachedTransform.rotation.eulerAngles.y - 15, -60), false);
		}
		
		// Each point adds a random delay, so total time grows with the point count.
		for (int i = 0; i < fxPoints.Length; i++)
		{
			yield return new WaitForSeconds(Random.Range(minFxDelay, maxFxDelay));
			
			var fxPoint = fxPoints[i];
			
			var fx = Instantiate(minorFXs[Random.Range(0, minorFXs.Length)], fxPoint.position, fxPoint.rotation) as GameObject;
			// Parenting lets the object's destruction remove these effects too.
			fx.transform.parent = gameObject.transform;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		Instantiate(finalExplosion, finalExplosionPoint.position, finalExplosionPoint.rotation);		
		VisualFXUtil.Instance.ShakeCamera(1.0f, 8.0f);
		
		yield return new WaitForSeconds(1);
		
		Go.killAllTweensWithTarget(cachedTransform);
		Destroy(gameObject);
	}

	protected virtual void OnCollisionEnter()
	{
		Go.killAllTweensWithTarget(cachedTransform);
	}
}
