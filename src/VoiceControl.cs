using UnityEngine;

/// <summary>
/// Voice lines of the player's hero, on MainPlayer/SoundManager/VoiceControl. Each line is the
/// sound clip named as its VoiceSound value.
/// </summary>
public class VoiceControl : MonoBehaviour {

	public enum VoiceSound {
		objetivo_valido,
		en_reespawn,
		nivelNoSuficiente,
		silenciado,
		sin_energia,
		no_range_spell,
		otra_habilidad_activa
	}

	public bool enableVoices = true;

	/// <summary>
	/// Plays the line at the given volume with the given probability in percent (100 always
	/// plays). Nothing plays while the voices are turned off in Options.
	/// </summary>
	public void PlayVoice(VoiceSound sound, float volume, float probability) {
		if(enableVoices && (probability >= 100f || CRandom.Range(0f, 100f) < probability)) {
			SoundManager.PlaySFX(SoundManager.Load(sound.ToString()), volume);
		}
	}
}
