/*
 * Draws a ray with a LineRenderer. Fire shows the energizing effect and waits heatingTime. Update
 * then grows the line from startPoint toward endPoint at raySpeed, until Stop collapses it to zero
 * length.
 */
using UnityEngine;
using System.Collections;

public class RayGunRenderer : MonoBehaviour {
	
	public float heatingTime = 2f;
	public float raySpeed = 10f;
	public GameObject energizingEffect;
	public Transform startPoint;
	public Transform endPoint;
	
	private LineRenderer lineRenderer;
	private float startTime;
	private float journeyLength;
	private bool firing;
	private WaitForSeconds heatingWait;
	
	// Use this for initialization
	void Awake () {
		lineRenderer = GetComponent<LineRenderer>();
		energizingEffect.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(firing){
			float distCovered = (Time.time - startTime) * raySpeed;
			// Vector3.Lerp clamps its fraction to 1, so the line stops at endPoint; for example,
			// 20 units at speed 10 reach it after 2 s.
			float fracJourney = distCovered / journeyLength;
			lineRenderer.SetPosition(0, startPoint.position);
			lineRenderer.SetPosition(1, Vector3.Lerp( startPoint.position, endPoint.position, fracJourney));
		}
	}
	
	public void Fire(){
		StartCoroutine(FireRay());
	}
	
	private IEnumerator FireRay(){
		energizingEffect.SetActive(true);
		yield return new WaitForSeconds(heatingTime);
		startTime = Time.time;
		journeyLength = Vector3.Distance(startPoint.position, endPoint.position);
		firing = true;
	}

	public float GetFiringTimeLength(){
		// Gives only the growth time, without heatingTime; 20 units at raySpeed 10 return 2.
		return Vector3.Distance(startPoint.position, endPoint.position) / raySpeed;
	}
	
	public void Stop(){
		energizingEffect.SetActive(false);
		firing = false;
		lineRenderer.SetPosition(0, startPoint.position);
		lineRenderer.SetPosition(1, startPoint.position);
	}
}
