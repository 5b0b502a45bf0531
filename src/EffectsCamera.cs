using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Camera effects of the local player, on the "EffectsCamera" child of the main camera. Each
/// effect is a child object named after it (the efectoCamara of an effect), switched on for the
/// effect's duration. Nothing is switched on while efectosDisponibles is false (Options).
/// </summary>
public class EffectsCamera : MonoBehaviour {

	public bool efectosDisponibles = false;

	// Efectos encendidos y el Time.time en que terminan.
	Dictionary<string, float> finEfectos = new Dictionary<string, float>();

	/// <summary>
	/// Switches the effect on for duracion seconds; activating it again restarts its time. With
	/// permanente the effect stays on until the effects are turned off in Options.
	/// </summary>
	public void ActivarEfecto(string efecto, float duracion, bool permanente) {
		if(efectosDisponibles) {
			transform.FindChild(efecto).gameObject.SetActive(true);
			finEfectos[efecto] = permanente ? float.MaxValue : Time.time + duracion;
		}
	}

	void Update() {
		if(finEfectos.Count > 0) {
			// Se apagan los terminados, o todos si se han desactivado los efectos.
			List<string> terminados = new List<string>();
			foreach(KeyValuePair<string, float> efecto in finEfectos) {
				if(!efectosDisponibles || Time.time >= efecto.Value) {
					terminados.Add(efecto.Key);
				}
			}
			for(int i = 0; i < terminados.Count; i++) {
				finEfectos.Remove(terminados[i]);
				transform.FindChild(terminados[i]).gameObject.SetActive(false);
			}
		}
	}
}
