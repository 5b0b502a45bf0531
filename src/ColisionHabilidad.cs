using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on a spell object with its collider. EnemySpells.InvocarHabilidad names it
/// habilidad.name + "-" + level and fills its SpellOnlineValues with the caster's values. When it
/// touches a character, it applies every GlobalCollision entry named after it that was cast by
/// the caster's side (a root with the child "AI" is an enemy, any other a hero): harmful entries to
/// the other side, beneficial ones to the caster's own.
/// </summary>
public class ColisionHabilidad : MonoBehaviour {

	/// <summary>
	/// Time of the last application of each entry (by its index) to each character touched.
	/// </summary>
	private Dictionary<(int, CharInvo), float> ultimaAplicacion = new Dictionary<(int, CharInvo), float>();

	void OnTriggerEnter (Collider otherCollider) {
		ControlColision (otherCollider, GlobalCollision.Colisiones.TipoColision.enter);
	}
	void OnTriggerStay (Collider otherCollider) {
		ControlColision (otherCollider, GlobalCollision.Colisiones.TipoColision.stay);
	}
	void OnTriggerExit (Collider otherCollider) {
		ControlColision (otherCollider, GlobalCollision.Colisiones.TipoColision.exit);
	}

	void ControlColision (Collider otherCollider, GlobalCollision.Colisiones.TipoColision momento) {
		CharInvo tocado = otherCollider.GetComponent<CharInvo> ();
		SpellOnlineValues valores = GetComponent<SpellOnlineValues> ();
		if (tocado == null || valores.objetoInvocador == null) {
			return;
		}
		string nombreHabilidad = name.Contains ("-") ? name.Substring (0, name.LastIndexOf ('-')) : name;
		GlobalCollision.Colisiones.GeneradorHabilidad bandoInvocador = Bando (valores.objetoInvocador.transform.root);
		bool mismoBando = Bando (tocado.transform) == bandoInvocador;

		for (int i = 0; i < GlobalCollision.instance.colisiones.Length; i++) {
			GlobalCollision.Colisiones colision = GlobalCollision.instance.colisiones [i];
			// enterStay acts on enter and stay, all on the three: the moment is part of its name.
			string tipo = colision.tipoColision.ToString ().ToLower ();
			if (colision.nObjetoColision != nombreHabilidad || colision.generadorHabilidad != bandoInvocador || colision.habilidadBeneficiosa != mismoBando
			    || (tipo != "all" && !tipo.Contains (momento.ToString ()))) {
				continue;
			}
			// While it stays, an entry acts again only once tiempoEntreEfecto has passed since the last time.
			var clave = (i, tocado);
			if (momento == GlobalCollision.Colisiones.TipoColision.stay && ultimaAplicacion.ContainsKey (clave) && Time.time - ultimaAplicacion [clave] < colision.tiempoEntreEfecto) {
				continue;
			}
			ultimaAplicacion [clave] = Time.time;
			Aplicar (colision, tocado, valores);
		}
	}

	void Aplicar (GlobalCollision.Colisiones colision, CharInvo tocado, SpellOnlineValues valores) {
		float ataque = valores.ataque * colision.potAtaque;
		float poderHechizos = valores.poderHechizos * colision.potHechizos;
		float golpeCritico = valores.golpeCritico * colision.potCritico;
		if (colision.generateDamage) {
			tocado.charSpec.DamageReceived (ataque, poderHechizos, golpeCritico, colision.damageType, colision.ignoreArmor);
		}
		if (colision.generateHealing && !tocado.charSpec.playerMuerto) {
			tocado.charSpec.vidaActual = Mathf.Min (tocado.charSpec.vidaActual + poderHechizos, tocado.charSpec.vidaTotal);
		}
		int efecto = colision.habilidadBeneficiosa ? colision.effectNumberBeneficioso : colision.effect;
		if (efecto >= 0) {
			// Online through the "GenerarEfecto" RPC, offline straight to the character.
			GameObject.Find ("ControlEfectos").GetComponent<EffectsControl> ().GenerarEfecto (tocado.gameObject, efecto, ataque, poderHechizos, golpeCritico);
		}
		if (colision.callMethod != string.Empty) {
			SendMessage (colision.callMethod, tocado.gameObject);
		}
	}

	static GlobalCollision.Colisiones.GeneradorHabilidad Bando (Transform raiz) {
		return raiz.FindChild ("AI") != null ? GlobalCollision.Colisiones.GeneradorHabilidad.enemigo : GlobalCollision.Colisiones.GeneradorHabilidad.heroe;
	}
}
