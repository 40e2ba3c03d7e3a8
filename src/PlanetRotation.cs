//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;

public class PlanetRotation : MonoBehaviour
{
    private Transform cachedTransform;
    public float rotationSpeed = 1.0f;

    private Vector3 basicRotationVect = new Vector3(0, 1, 0);

    void Start()
    {
        cachedTransform = transform;
    }

    void Update()
    {
        // only update if gameObject exists
        if (!cachedTransform)
            return;

        // The spin runs in degrees per second about local Y. For example, a rotationSpeed of 1
        // takes 360 seconds per turn.
        cachedTransform.Rotate((basicRotationVect * rotationSpeed * Time.deltaTime));
    }
}
