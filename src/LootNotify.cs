using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loot popups: each item picked up shows its image and short title for a few seconds. The
/// popups are drawn by GUIControllerInGame through MyOnGUI, under its GUI matrix and skin.
/// </summary>
public class LootNotify : MonoBehaviour {

	public static LootNotify instance;

	//Posicion de la primera ventana de loot, las siguientes se apilan debajo
	public Rect lootRect = new Rect(1030f, 180f, 230f, 70f);
	public float separacionVentanas = 75f;

	class VentanaLoot {
		public string titulo;
		public Texture2D imagen;
		public float hasta;
	}

	List<VentanaLoot> ventanas = new List<VentanaLoot>();

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (instance != this) {
			Destroy(this);
		}
	}

	/// <summary>
	/// Adds a popup that stays duracion seconds, below the ones already shown.
	/// </summary>
	public void GenerarLootWindow (string titulo, Texture2D imagen, float duracion) {
		VentanaLoot nueva = new VentanaLoot();
		nueva.titulo = titulo;
		nueva.imagen = imagen;
		nueva.hasta = Time.time + duracion;
		ventanas.Add(nueva);
	}

	public void MyOnGUI () {
		// Popups whose time is over are dropped first, so the rest move up.
		ventanas.RemoveAll(v => v.hasta <= Time.time);
		for (int i = 0; i < ventanas.Count; i++) {
			Rect recta = HerramientasSistema.SumarRectas(lootRect, new Rect(0f, separacionVentanas * i, 0f, 0f));
			GUI.Box(recta, string.Empty);
			// The image is a square at the left, the title fills the rest.
			GUI.DrawTexture(new Rect(recta.x + 5f, recta.y + 5f, recta.height - 10f, recta.height - 10f), ventanas[i].imagen);
			GUI.Label(new Rect(recta.x + recta.height, recta.y, recta.width - recta.height, recta.height), ventanas[i].titulo);
		}
	}
}
