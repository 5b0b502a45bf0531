using UnityEngine;

/// <summary>
/// Receives the "GenerarEfecto" RPC that AIEnemies, EffectsControl, EnemySpells and MainInterface
/// send online to a character root (the object with PhotonView and CharInvo), and gives the effect
/// to the root's CharEffects as they do themselves offline.
/// </summary>
public class ReceptorEfectos : MonoBehaviour {

	/// <summary>
	/// The message is index-level-attack-spell-crit joined by '-', e.g. "3-7-45-12-1.5": the
	/// effect's index in EffectsControl, the caster's level, attack, spell power and critical. The
	/// numbers are written and read in the same culture, as the senders write them.
	/// </summary>
	[PunRPC]
	public void GenerarEfecto (string mensajeEfecto) {
		string[] valores = mensajeEfecto.Split('-');
		int efecto = int.Parse(valores[0]);
		int nivelJugador = int.Parse(valores[1]);
		float ataque = float.Parse(valores[2]);
		float poderHechizos = float.Parse(valores[3]);
		float golpeCritico = float.Parse(valores[4]);

		EffectsControl effectsControl = GameObject.Find("ControlEfectos").GetComponent<EffectsControl>();
		GetComponent<CharInvo>().mainPlayer.GetComponent<CharEffects>().GenerarEfecto(effectsControl.effects[efecto], nivelJugador, ataque, poderHechizos, golpeCritico);
	}
}
