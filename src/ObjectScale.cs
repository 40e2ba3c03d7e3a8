//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;

public class ObjectScale : MonoBehaviour
{
    /// <summary>
    /// Tween length in seconds. The false argument below makes size the final scale rather than an
    /// amount added to the current one.
    /// </summary>
    public float time;
    public float size;

    void Start()
    {
	    // Scale GameObject up by 'size' in 'time' seconds with GoKitTween system
        transform.scaleTo(time, size, false);
    }
}
