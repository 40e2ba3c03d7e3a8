using UnityEngine;

/// <summary>
/// Drop node.
/// Maintains drop system and open triggered fire drop system upon cargo doors
/// Version: 1
/// Date: 28/10/2014
/// </summary>

[RequireComponent(typeof(DropSystem))]
public class DropNode : MonoBehaviour
{

    private bool nodeFired = false;
    DropSystem dropSystem;

    void Start()
    {
        // RequireComponent makes sure this lookup finds a DropSystem.
        dropSystem = GetComponent<DropSystem>();
    }

    void OnDrawGizmos()
    {
        // Start node indicator
        Gizmos.DrawIcon(transform.position, "DropNode.png", true);
    }

    void OnTriggerEnter(Collider col)
    {
        // Drops only once per node, even if the trigger is entered again.
        if (col.CompareTag("ProximityTrigger") && !nodeFired)
        {
            nodeFired = true;
            dropSystem.Drop();
        }
    }


}
