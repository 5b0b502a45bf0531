using UnityEngine;
using System.Collections;

/// <summary>
/// The hero roster with each hero's models (skins), what the account owns and which hero and model
/// it plays. The state is kept on the server in the table "heroes", one row per hero index: the
/// selected model (-1 when it is not the selected hero), then one flag per model, joined by sepD.
/// A hero is owned when any of its models is; model 0 is the basic one.
/// </summary>
public class Heroes : MonoBehaviour {

	public static Heroes instance;

	public static bool inToStart = false;

	public Heroe[] heroes;

	[HideInInspector] public int heroeSeleccionado = -1;
	[HideInInspector] public int heroeModeloSeleccionado = 0;

	/// <summary>
	/// True when the player must choose a hero before playing: there is no valid choice yet, or the
	/// player asked to change hero (PlayerWindow.ConfirmChangeHero). Cleared by SeleccionarHeroe.
	/// </summary>
	[HideInInspector] public bool seleccionHeroeObligatoria = false;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (instance != this) {
			Destroy(this);
			return;
		}
		for (int i = 0; i < heroes.Length; i++) {
			heroes[i].idHeroe = i;
		}
	}

	/// <summary>
	/// Reads the heroes of the account. Rows the server has no value for ("-1") keep what the
	/// roster sets.
	/// </summary>
	public IEnumerator LoadAllHeroes () {
		heroeSeleccionado = -1;
		yield return StartCoroutine(ControlBD.instance.ModifyBDTableData(gameObject, "AllHeroesDataLoad", "heroes", "-1", "-2"));
	}

	private void AllHeroesDataLoad (string textoWeb) {
		if (UpdaterBD.instance.VerificarDatosBD(textoWeb)) {
			textoWeb = textoWeb.Substring(2, textoWeb.Length - 2);
			string[] filas = textoWeb.Split(ControlBD.instance.sepV);
			for (int i = 0; i < filas.Length; i++) {
				ProcesarHeroeBD(filas[i]);
			}
		}
	}

	/// <summary>
	/// Example row: "#1#", the separator, then "0" + sepD + "1" + sepD + "0": hero 1 is the one
	/// played, with model 0, and owns model 0 but not model 1.
	/// </summary>
	private void ProcesarHeroeBD (string fila) {
		if (fila == string.Empty) {
			return;
		}
		string[] campos = fila.Split(ControlBD.instance.separadorNormal);
		int idHeroe = UpdaterBD.instance.LimpiarIDUnico(campos[0]);
		if (campos[1] == "-1" || idHeroe >= heroes.Length) {
			return;
		}
		string[] datos = campos[1].Split(ControlBD.instance.sepD);
		int modelo = int.Parse(datos[0]);
		if (modelo >= 0) {
			heroeSeleccionado = idHeroe;
			heroeModeloSeleccionado = modelo;
		}
		for (int j = 0; j < heroes[idHeroe].heroesModelos.Length && j + 1 < datos.Length; j++) {
			heroes[idHeroe].heroesModelos[j].modeloComprado = datos[j + 1] == "1";
		}
	}

	/// <summary>
	/// Brings every hero to its state after a load or a purchase: a basic model that costs nothing
	/// is everyone's. If the selected hero or model is not owned, or there is none, the selection
	/// is dropped and becomes mandatory.
	/// </summary>
	public void ConfigurarEstadoHeroes () {
		for (int i = 0; i < heroes.Length; i++) {
			if (heroes[i].heroesModelos[0].costeHeroeCoins <= 0) {
				heroes[i].heroesModelos[0].modeloComprado = true;
			}
		}
		if (heroeSeleccionado < 0 || heroeSeleccionado >= heroes.Length
		|| heroeModeloSeleccionado < 0 || heroeModeloSeleccionado >= heroes[heroeSeleccionado].heroesModelos.Length
		|| !heroes[heroeSeleccionado].heroesModelos[heroeModeloSeleccionado].modeloComprado) {
			heroeSeleccionado = -1;
			heroeModeloSeleccionado = 0;
			seleccionHeroeObligatoria = true;
		}
	}

	/// <summary>
	/// The player plays this hero and model from now on. The hero that was selected before has its
	/// row written too, so only one row keeps a selected model.
	/// </summary>
	public void SeleccionarHeroe (int heroe, int modelo) {
		int anterior = heroeSeleccionado;
		heroeSeleccionado = heroe;
		heroeModeloSeleccionado = modelo;
		seleccionHeroeObligatoria = false;
		if (anterior >= 0 && anterior != heroe) {
			heroes[anterior].ActualizarServidor();
		}
		heroes[heroe].ActualizarServidor();
	}

	private void HeroeDataUpdate (string textoWeb) {
		if (!UpdaterBD.instance.VerificarDatosBD(textoWeb)) {
			Debug.LogWarning("No se ha podido guardar el heroe en el servidor: " + textoWeb);
		}
	}

	[System.Serializable]
	public class Heroe {
		public string name = string.Empty;
		public string description = string.Empty;
		public HeroesModelos[] heroesModelos = new HeroesModelos[0];	//El 0 es el modelo basico

		[HideInInspector] public int idHeroe;

		/// <summary>
		/// Owning any model (a skin bought in the shop too) unlocks the hero.
		/// </summary>
		public bool HeroeComprado () {
			for (int j = 0; j < heroesModelos.Length; j++) {
				if (heroesModelos[j].modeloComprado) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Unlocks the hero with its basic model. With cobrar the basic model's price is taken from
		/// the hero coins, and nothing happens when they are not enough; without it (a prize or a
		/// bundle) it is free. The caller saves it with ActualizarServidor.
		/// </summary>
		public void ComprarHeroe (bool cobrar) {
			if (cobrar) {
				if (PlayerController.instance.GetPlayerHeroCoins() < heroesModelos[0].costeHeroeCoins) {
					return;
				}
				PlayerController.instance.UpdatePlayerHeroCoins(-heroesModelos[0].costeHeroeCoins);
			}
			heroesModelos[0].modeloComprado = true;
		}

		/// <summary>
		/// Writes the hero's row, without waiting for the reply.
		/// </summary>
		public void ActualizarServidor () {
			string sepD = ControlBD.instance.sepD.ToString();
			string valor = "" + ((instance.heroeSeleccionado == idHeroe) ? instance.heroeModeloSeleccionado : -1);
			for (int j = 0; j < heroesModelos.Length; j++) {
				valor += sepD + (heroesModelos[j].modeloComprado ? "1" : "0");
			}
			instance.StartCoroutine(ControlBD.instance.ModifyBDTableData(instance.gameObject, "HeroeDataUpdate", "heroes", "" + idHeroe, valor));
		}

		[System.Serializable]
		public class HeroesModelos {
			public string subName = string.Empty;
			public string longDescription = string.Empty;
			public AdvancedGUIAtlas.AtlasNames bigImage;
			public int costeHeroeCoins;
			[HideInInspector] public bool modeloComprado;

			/// <summary>
			/// Marks the model as owned; the price is taken by the caller. The caller saves it with
			/// the hero's ActualizarServidor.
			/// </summary>
			public void ComprarModelo () {
				modeloComprado = true;
			}
		}
	}
}
