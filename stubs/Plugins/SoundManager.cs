// Stand-in for the SoundManager audio plugin (audio device, not rebuilt): effects are logged, volumes kept.
using UnityEngine;

public static class SoundManager {
	static float musicVolume = 1f, sfxVolume = 1f;

	public static void PlaySFX(AudioClip clip) {
		if (clip != null) Debug.Log("SFX " + clip.name);
	}

	public static void SetVolumeMusic(float volume) { musicVolume = volume; }
	public static void SetVolumeSFX(float volume) { sfxVolume = volume; }
	public static float GetVolumeMusic() { return musicVolume; }
	public static float GetVolumeSFX() { return sfxVolume; }
}
