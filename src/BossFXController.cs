/*
 * Shakes the camera for launchTime / 2.5, so 2.5 seconds gives one.
 */
using UnityEngine;

public class BossFXController : MonoBehaviour
{
	public AudioClip launchAudio;
	
	public void Launch(float launchTime)
	{
		VisualFXUtil.Instance.ShakeCamera(launchTime / 2.5f, 1.0f);
	}
}
