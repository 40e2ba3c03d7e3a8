//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;

/// <summary>
/// Turns a sphere trigger into a tag filter that forwards enter, exit and stay events to another
/// object. Start sets the sphere's radius from detectionRadius, and each trigger callback sends the
/// configured method name to receiver with the other collider's GameObject as argument.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class Sensor : MonoBehaviour
{
    public string[] tagsDetected;
    public GameObject receiver;
    public bool destroyIfNoReceiver;
    public float detectionRadius = 10.0f;
    public string onDetectionEnter;
    public string onDetectionExit;
    public string onDetectionStay;

    protected virtual void Start()
    {
        SphereCollider sc = GetComponent<SphereCollider>();
        sc.radius = detectionRadius;
    }

    protected virtual void Update()
    {
        // With destroyIfNoReceiver, the sensor removes itself once the receiver is destroyed or if
        // none was ever assigned.
        if (destroyIfNoReceiver && !receiver)
        {
            Destroy(gameObject);
        }
    }
	
    protected virtual void OnTriggerEnter(Collider col)
    {
        // An empty method name turns that event off, so a sensor can report any mix of enter, exit
        // and stay.
        if (tagsDetected == null || string.IsNullOrEmpty(onDetectionEnter))
            return;

        for (int i = 0; i < tagsDetected.Length; i++)
        {
            // The first matching tag sends one message and returns, so listing a tag twice does
            // not send twice; a match with no receiver sends nothing.
            if (col.CompareTag(tagsDetected[i]))
            {
                // RequireReceiver makes Unity log an error when no component on the receiver has a
                // method of that name.
                if (receiver)
                    receiver.SendMessage(onDetectionEnter, col.gameObject, SendMessageOptions.RequireReceiver);

                return;
            }
        }
    }

    protected virtual void OnTriggerExit(Collider col)
    {
        if (tagsDetected == null || string.IsNullOrEmpty(onDetectionExit))
            return;

        for (int i = 0; i < tagsDetected.Length; i++)
        {
            if (col.CompareTag(tagsDetected[i]))
            {
                if (receiver)
                    receiver.SendMessage(onDetectionExit, col.gameObject, SendMessageOptions.RequireReceiver);
                
                return;
            }
        }
    }

    protected virtual void OnTriggerStay(Collider col)
    {
        if (tagsDetected == null || string.IsNullOrEmpty(onDetectionStay))
            return;

        for (int i = 0; i < tagsDetected.Length; i++)
        {
            if (col.CompareTag(tagsDetected[i]))
            {
                if (receiver)
                    receiver.SendMessage(onDetectionStay, col.gameObject, SendMessageOptions.RequireReceiver);
                
                return;
            }
        }
    }
}
