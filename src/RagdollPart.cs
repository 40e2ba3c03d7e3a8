//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;

public class RagdollPart : MonoBehaviour
{
    public float rigidBodyMass = 1.0f;
    public float partDestructTimer = 8.0f;
    public bool useGravity = true;

    // Ensure part collider it is disabled when the game start
    public void Awake()
    {
        // The part stays non-colliding while it is still part of the intact ship. ActivatePart
        // turns it back on.
        if (collider)
        {
            collider.enabled = false;
        }
    }

    // Set the specificated part behaviour in order to simulated the fragmentation
    // It use a default time to destroy the part
    public void ActivatePart()
    {        
		ActivatePart(partDestructTimer);
    }

	// Set the specificated part behaviour in order to simulated the fragmentation.
	// It allow to pass the time to destroy the part
	public void ActivatePart(float timeToLive)
	{
		Rigidbody rb = rigidbody;
		if (!rb)
		{
			// Parts without a Rigidbody get one at activation, so prefabs don't need to carry
			// physics beforehand.
			gameObject.AddComponent<Rigidbody>();
			rb = rigidbody;
		}
		
		rb.mass = rigidBodyMass;		
		rb.isKinematic = false;
		rb.useGravity = useGravity;
		
		Collider col = collider;
		if (!col)
		{
			// The fallback collider is built from this part's mesh, so a MeshFilter is required
			// here.
			gameObject.AddComponent<MeshCollider>();
			col = collider;
			MeshCollider meshCollider = col as MeshCollider;
			meshCollider.sharedMesh = GetComponent<MeshFilter>().mesh;
		}
		
		col.enabled = true;
		col.isTrigger = false;		
		
		// Each activation schedules destruction timeToLive seconds later.
		Destroy(gameObject, timeToLive);
	}
}
