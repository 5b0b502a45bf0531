using UnityEngine;

/// <summary>
/// The scene's music. Each playlist names its songs; the current one plays its songs in order, one
/// every duracionCancion seconds, starting over after the last. AmbientController switches the
/// playlist when the ambience changes. Songs are loaded through SoundManager.
/// </summary>
public class SceneSoundControl : MonoBehaviour {

	public static SceneSoundControl instance;

	/// <summary>
	/// Unity serializes enum fields as their integer value, so keep the order.
	/// </summary>
	public enum ListasNames {
		listaCiudad,
		listaExterior,
		listaMazmorra,
		listaArena
	}

	[System.Serializable]
	public class ListaReproduccion {
		public ListasNames nombre;
		public string[] canciones = new string[0];
	}

	public ListaReproduccion[] listas = new ListaReproduccion[0];
	/// <summary>
	/// The playlist the scene starts with.
	/// </summary>
	public ListasNames listaInicial = ListasNames.listaCiudad;
	public float duracionCancion = 180;

	[HideInInspector]
	public ListasNames listaActual;
	[HideInInspector]
	public AudioClip cancionActual;

	ListaReproduccion lista;
	int numeroCancion;
	float tiempoCancion;

	void Awake () {
		instance = this;
	}

	void Start () {
		if (lista == null) {
			ChangeListaReproduccion(listaInicial);
		}
	}

	void Update () {
		if (lista == null || lista.canciones.Length == 0) {
			return;
		}
		tiempoCancion += Time.deltaTime;
		if (tiempoCancion >= duracionCancion) {
			numeroCancion = (numeroCancion + 1) % lista.canciones.Length;
			TocarCancion();
		}
	}

	/// <summary>
	/// Starts the first song of that playlist. The playlist already playing goes on undisturbed, and
	/// a name without a playlist leaves the music as it is.
	/// </summary>
	public void ChangeListaReproduccion (ListasNames nuevaLista) {
		if (lista != null && listaActual == nuevaLista) {
			return;
		}
		for (int i = 0; i < listas.Length; i++) {
			if (listas[i].nombre == nuevaLista) {
				lista = listas[i];
				listaActual = nuevaLista;
				numeroCancion = 0;
				TocarCancion();
				return;
			}
		}
	}

	void TocarCancion () {
		tiempoCancion = 0;
		cancionActual = lista.canciones.Length > 0 ? SoundManager.Load(lista.canciones[numeroCancion]) : null;
	}
}
