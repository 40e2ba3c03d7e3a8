//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;

public class OrbitingObject : MonoBehaviour
{
    public Transform orbitPointObject;
    public bool orbit;
    public bool rotate = true;
    public float rotationSpeed = 10.0f;
    public float orbitSpeed = 20.0f;

    private Transform cachedTransform;

    void Start()
    {
        cachedTransform = transform;
    }

    // Control the GameObject rotation based on the values set
    void Update()
    {
        // Both motions turn about the negative X axis in degrees per second. Spinning around its
        // own position changes only orientation.
        if (rotate)
        {
            cachedTransform.RotateAround(cachedTransform.position, -Vector3.right, rotationSpeed * Time.deltaTime);
        }

        if (orbit)
        {
            // orbitPointObject must be assigned whenever orbit is true. Orbiting moves the
            // position and also turns the object.
            cachedTransform.RotateAround(orbitPointObject.position, -Vector3.right, orbitSpeed * Time.deltaTime);
        }
    }
}
