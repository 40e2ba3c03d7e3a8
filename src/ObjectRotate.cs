//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
    public bool changeInitialRotation;
    public int minRotationY;
    public int maxRotationY;

    void Awake()
    {
        if (changeInitialRotation)
        {
            // The int overload of Random.Range excludes the max, so the yaw is a whole degree from
            // minRotationY to maxRotationY - 1.
            Vector3 rotation = new Vector3(0, Random.Range(minRotationY, maxRotationY), 0);

            transform.eulerAngles = rotation;
        }
    }
}
