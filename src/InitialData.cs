using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Starting data of a registered account: the first time an account enters, the player values it
/// does not have yet are written to the server with their starting values, so every later read
/// finds them.
/// </summary>
public class InitialData : MonoBehaviour {

	public static InitialData instance;
	public static bool inToStart = false;

	//Valores con los que empieza una cuenta nueva
	public int nivelInicial = 1;
	public int monedasIniciales = 100;
	public int heroCoinsIniciales = 0;
	public string escenaInicial = "WORLD-Ciudadela";

	List<string> camposGuardados = new List<string>();
	bool lecturaCorrecta = false;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(this);
		}
	}

	/// <summary>
	/// Reads the account's whole player table and writes each missing value. If the table can't be
	/// read nothing is written, so no saved value is overwritten.
	/// </summary>
	public IEnumerator IniciarCuentaRegistrada () {
		if (ControlBD.instance.offlineMode) {
			yield break;
		}
		camposGuardados.Clear();
		lecturaCorrecta = false;
		yield return StartCoroutine(ControlBD.instance.ModifyBDTableData(gameObject, "DatosGuardadosLoad", "player", "-1", "-2"));
		if (!lecturaCorrecta) {
			yield break;
		}
		string[,] valoresIniciales = {
			{"playerLevel", "" + nivelInicial},
			{"playerExp", "0"},
			{"playerCoins", "" + monedasIniciales},
			{"playerHeroCoins", "" + heroCoinsIniciales},
			{"betaTester", "0"},
			{"superUser", "0"},
			{"ppX", "0"},
			{"ppY", "0"},
			{"ppZ", "0"},
			{"ppScene", escenaInicial},
			{"boostExpDays", "0"},
			{"boostCoinsDays", "0"},
			{"boostItemsDays", "0"}
		};
		for (int i = 0; i < valoresIniciales.GetLength(0); i++) {
			if (!camposGuardados.Contains(valoresIniciales[i, 0])) {
				yield return StartCoroutine(ControlBD.instance.ModifyBDTableData(gameObject, "DatoInicialUpdate", "player", valoresIniciales[i, 0], valoresIniciales[i, 1]));
			}
		}
	}

	private void DatosGuardadosLoad (string textoWeb) {
		if (UpdaterBD.instance.VerificarDatosBD(textoWeb)) {
			lecturaCorrecta = true;
			textoWeb = textoWeb.Substring(2, textoWeb.Length - 2);
			string[] registros = textoWeb.Split(ControlBD.instance.sepV);
			for (int i = 0; i < registros.Length; i++) {
				string[] campos = registros[i].Split(ControlBD.instance.separadorNormal);
				if (campos.Length > 1 && campos[1] != "-1") {
					camposGuardados.Add(UpdaterBD.instance.LimpiarDataBD(campos[0]));
				}
			}
		}
	}

	private void DatoInicialUpdate (string textoWeb) {
		if (!UpdaterBD.instance.VerificarDatosBD(textoWeb)) {
			ControlBD.instance.Consola("InitialData no ha podido guardar un valor inicial: " + textoWeb);
		}
	}
}
