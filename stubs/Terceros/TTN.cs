// Stand-in for the TTN notification asset: corner toasts. Mostrar records each toast with its text,
// corner and end time; OnGUI draws the ones still on time in their corner.
using System.Collections.Generic;
using UnityEngine;

namespace TTN {
	public enum Corner {
		BottomRight
	}

	public class NotifyManager : MonoBehaviour {
		public class Notificacion {
			public string texto;
			public Corner esquina;
			public float hasta;
		}

		/// <summary>Every toast shown, in order.</summary>
		public List<Notificacion> notificaciones = new List<Notificacion>();
		/// <summary>Set once the game has given the toast skin its background.</summary>
		public bool iniciado;

		public void LateStart() {
			iniciado = true;
		}

		/// <summary>Shows a toast with the text for the given seconds in the given corner.</summary>
		public void Mostrar(string texto, float segundos, Corner esquina) {
			Notificacion nueva = new Notificacion();
			nueva.texto = texto;
			nueva.esquina = esquina;
			nueva.hasta = Time.time + segundos;
			notificaciones.Add(nueva);
		}

		void OnGUI() {
			// The newest toast sits lowest in the corner; older ones stack above it.
			float y = Screen.height - 70f;
			for (int i = notificaciones.Count - 1; i >= 0; i--) {
				if (notificaciones[i].hasta > Time.time) {
					GUI.Box(new Rect(Screen.width - 330f, y, 320f, 60f), notificaciones[i].texto);
					y -= 65f;
				}
			}
		}
	}
}
