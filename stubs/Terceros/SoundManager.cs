// Stand-in for the SoundManager audio asset: clips by name, the SFX play calls, mute and volumes
// are kept; nothing is heard.
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager {
	static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
	static bool silenciado;
	static float volumenMusica = 1f;
	static float volumenSFX = 1f;

	/// <summary>Names of the clips played as SFX, in order (for checks).</summary>
	public static List<string> sfxReproducidos = new List<string>();

	public static AudioClip Load(string clipName) {
		AudioClip clip;
		if (!clips.TryGetValue(clipName, out clip)) {
			clip = new AudioClip();
			clip.name = clipName;
			clips[clipName] = clip;
		}
		return clip;
	}

	public static void PlaySFX(AudioClip clip) {
		PlaySFX(clip, 1f, 1f);
	}

	public static void PlaySFX(AudioClip clip, float volume) {
		PlaySFX(clip, volume, 1f);
	}

	public static void PlaySFX(AudioClip clip, float volume, float pitch) {
		sfxReproducidos.Add(clip.name);
	}

	public static void Mute(bool toggle) {
		silenciado = toggle;
	}

	public static bool IsMuted() {
		return silenciado;
	}

	public static void SetVolumeMusic(float setVolume) {
		volumenMusica = Mathf.Clamp01(setVolume);
	}

	public static float GetVolumeMusic() {
		return volumenMusica;
	}

	public static void SetVolumeSFX(float setVolume) {
		volumenSFX = Mathf.Clamp01(setVolume);
	}

	public static float GetVolumeSFX() {
		return volumenSFX;
	}
}
