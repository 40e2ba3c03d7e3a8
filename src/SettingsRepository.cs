/*
 * Saves and loads four game settings between PlayerPrefs and the shared Settings object: music
 * volume, sound effects volume, controller sensitivity and HUD controls orientation. The single
 * instance is made on the first read of Instance and takes Settings.Instance at that point.
 * Retrieve either loads all four values or, if any key is absent, writes defaults into Settings
 * and persists them.
 */
using UnityEngine;

//this class is sort of strange in that it refers to gameSettings which is an instance of the Settings class...
public class SettingsRepository {	
	
	private SettingsRepository() 
	{
	}
	
	public void Persist() {
		PlayerPrefs.SetFloat(MUSIC_VOL, gameSettings.MusicVolume);
		PlayerPrefs.SetFloat(SFX_VOL, gameSettings.SoundFxVolume);
		PlayerPrefs.SetFloat(CTRL_SENS, gameSettings.ControllerSensitivity);
		PlayerPrefs.SetInt(HUD_CTRL_ORIENT, (int)gameSettings.HudControlsOrientation);
		
		PlayerPrefs.Save();
	}
	
	public void Retrieve() {
		// One missing key resets all four values, not just the missing one. After Persist runs,
		// the next Retrieve finds every key.
		if (!PlayerPrefs.HasKey(MUSIC_VOL) || 
			!PlayerPrefs.HasKey(SFX_VOL) || 
			!PlayerPrefs.HasKey(CTRL_SENS) || 
			!PlayerPrefs.HasKey(HUD_CTRL_ORIENT)) {

			//if keys are missing create and persist them
			gameSettings.MusicVolume = 1.0f;	//0.0-1.0
			gameSettings.SoundFxVolume = 1.0f;	//0.0-1.0
			gameSettings.ControllerSensitivity = 0.75f;	//0.0-1.0
			gameSettings.HudControlsOrientation = Settings.ControlsOrientation.RightHanded;				
			Persist();
		} else {
			//retrieve the values
			gameSettings.MusicVolume = PlayerPrefs.GetFloat(MUSIC_VOL);
			gameSettings.SoundFxVolume = PlayerPrefs.GetFloat(SFX_VOL);
			gameSettings.ControllerSensitivity = PlayerPrefs.GetFloat(CTRL_SENS);
			
			// A stored integer other than the two known orientations leaves the current
			// orientation unchanged.
			switch (PlayerPrefs.GetInt(HUD_CTRL_ORIENT))
			{
				case (int)Settings.ControlsOrientation.RightHanded:
					gameSettings.HudControlsOrientation = Settings.ControlsOrientation.RightHanded;
					break;
				
				case (int)Settings.ControlsOrientation.LeftHanded:
					gameSettings.HudControlsOrientation = Settings.ControlsOrientation.LeftHanded;
					break;
				
				default:
					break;
			}
		}
	}
	
    #region singleton implementation
    private static SettingsRepository _instance = null;
    public static SettingsRepository Instance {
		get {
			if (_instance == null) {
				_instance = new SettingsRepository();
			}
			return _instance;
		}
	}
	#endregion
	
	/// <summary>
	/// This is read once when the repository is constructed, and every Persist and Retrieve works
	/// on this same Settings object.
	/// </summary>
	Settings gameSettings = Settings.Instance;
	
    //repository key constants
	private const string MUSIC_VOL = "MUSIC_VOL";
    private const string SFX_VOL = "SFX_VOL";
    private const string CTRL_SENS = "CTRL_SENS";
    private const string HUD_CTRL_ORIENT = "HUD_CTRL_ORIENT";
}
