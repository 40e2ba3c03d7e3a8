//------------------------------------------------------------//
// Educational Project to illustrate the use of:              //
// C# and Visual Studio for Unity programming                 //
//------------------------------------------------------------//

using UnityEngine;
using System.Collections;

/// <summary>
/// Launches prefabs from bays on a timer for each config: Start gives each CarrierLaunchConfig its
/// own AutoLaunch coroutine, which tries a launch and then waits launchFrequency before trying
/// again. Launch caps each config at numberOfLaunchs, and a PlayerECC trigger pauses launching for
/// the blast's effect time through the launchEnabled flag.
/// </summary>
[System.Serializable]
public class CarrierLaunchConfig
{
    public GameObject launchItemPrefab;
    public Transform launchBay;
    public int numberOfLaunchs;
    public float launchFrequency;
    /// <summary>
    /// Counts the launches made for this config; Launch compares it with numberOfLaunchs and stops
    /// once the two match.
    /// </summary>
    public int launched;
}

public class CarrierSystem : MonoBehaviour
{
    public bool autoLaunch;
    public bool launchInsideBoundariesOnly;
    public CarrierLaunchConfig[] carrierLaunchConfigs;

    protected Transform cachedTransform;
    protected bool launchEnabled = true;


    private void Start()
    {
        cachedTransform = transform;

        if (autoLaunch && carrierLaunchConfigs != null)
        {
            for (int i = 0; i < carrierLaunchConfigs.Length; i++)
            {
                StartCoroutine(AutoLaunch(carrierLaunchConfigs[i]));
            }
        }
    }

    protected IEnumerator AutoLaunch(CarrierLaunchConfig config)
    {

        // A paused or out-of-bounds attempt is skipped, not delayed; the next try comes after the
        // usual wait.
        if (launchEnabled)
        {            
            if (launchInsideBoundariesOnly)
            {
                if (BoundariesController.Instance.IsWithinLimits(cachedTransform.position))
                {
                    Launch(config);
                }
            }
            else
            {
                Launch(config);
            }
        }

        yield return new WaitForSeconds(config.launchFrequency);

        // Instead of looping, each cycle starts a new coroutine for the same config, so it keeps
        // running after the launch cap is reached.
        StartCoroutine(AutoLaunch(config));
    }

    public void Launch(CarrierLaunchConfig config)
    {
        if (config.launched >= config.numberOfLaunchs)
            return;

        Instantiate(config.launchItemPrefab, config.launchBay.position, config.launchBay.rotation);
        config.launched++;
    }

    // This method is called when the ship collides with a collider
    protected virtual void OnTriggerEnter(Collider col)
    {
        // Temporarily stop launching when hit by an ECC blast
        if (col.CompareTag("PlayerECC"))
        {
            ECCBlast eccBlast = col.gameObject.GetComponent<ECCBlast>();
            StartCoroutine(TemporaryDisable(eccBlast.effectTime));
        }
    }

    protected IEnumerator TemporaryDisable(float time)
    {
        launchEnabled = false;
        yield return new WaitForSeconds(time);
        launchEnabled = true;
    }
}
