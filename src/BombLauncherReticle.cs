/*
 * A reticle projector that swaps materials to show lock state for BombLauncher. It casts rays
 * along its forward axis, one against layer 13 for a target and one against layer 12 for the
 * ground point.
 */
using UnityEngine;

public class BombLauncherReticle : MonoBehaviour {
	
	private Transform cachedTransform;
	
	public Material onTargetMaterial;
	public Material offTargetMaterial;
	
	private Projector projetor;
	
	// Use this for initialization
	void Start () {
		cachedTransform = transform;
		projetor = GetComponent<Projector>();
	}
	
	public void ShowLockOnTarget(){
		projetor.material = onTargetMaterial;
	}
	
	public void ShowLockOffTarget(){
		projetor.material = offTargetMaterial;
	}
	
	public Transform CheckLOS(){
		int layer = 1 << 13;
		
		RaycastHit obstacleHit;
		Ray ray = new Ray( cachedTransform.position, cachedTransform.TransformDirection(Vector3.forward) );
		
		if(Physics.Raycast ( ray, out obstacleHit, 300.0F, layer ) ){
			return obstacleHit.transform;
		}
		
		return null;
	}
	
	public Vector3 GetGroundHit(){
		int layer = 1 << 12;
		
		RaycastHit groudHit;
		Ray ray =  new Ray( cachedTransform.position, cachedTransform.TransformDirection(Vector3.forward) );

		if(Physics.Raycast ( ray, out groudHit, 300.0F, layer ) ){
			return groudHit.point;
		}

		// A miss returns Vector3.zero, which callers cannot tell apart from a real hit at the
		// origin.
		return Vector3.zero;
	}
}
