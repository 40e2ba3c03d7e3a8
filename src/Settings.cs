/*
 * Keeps volume, sensitivity and HUD handedness in one lazily created shared instance, and applies
 * volumes to SoundManager on request.
 */
using UnityEngine;

public class Settings 
{
	private Settings()
	{}
	
	private static Settings _instance = null;
	public static Settings Instance
	{
		get {
			if(_instance == null) {
				_instance = new Settings();
			}
			return _instance;
		}
	}
	
	public float MusicVolume {get; set;}
	public float SoundFxVolume {get; set;}
	public float ControllerSensitivity {get; set;}
	public ControlsOrientation HudControlsOrientation {get; set;}
	
	public enum ControlsOrientation {
		RightHanded,
		LeftHanded
	}
	
	public void ApplySoundOptions()
	{
		SoundManager.SetVolumeMusic(MusicVolume);
		SoundManager.SetVolumeSFX(SoundFxVolume);
	}
	
	public float GetSensitivity()
	{
		// Linear map with no clamping: 0 gives 0.5, 0.5 gives 1.25, 1 gives 2.0.
		return 0.5f + 1.5f * ControllerSensitivity;
	}
}
