using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// Player progression (level and experience), currencies (coins and hero coins), boosts and the
/// saved scene position. The values live on the server in the account's "player" table (the id
/// is the value name, e.g. "playerCoins") and every change is written back at once.
/// </summary>
public class PlayerController : MonoBehaviour {

	public static PlayerController instance;

	public static int maxPlayerLevel = 30;

	//Dias que le quedan a cada boost, contados con la fecha del servidor
	public static int boostExpDaysLeft = 0;
	public static int boostCoinsDaysLeft = 0;
	public static int boostItemsDaysLeft = 0;

	public bool betaTester = false;
	public bool superUser = false;

	//Nivel al que se desbloquean la habilidad 2 (normal) y la 3 (ultima)
	public int bloqueoNivelHabilidadNormal = 5;
	public int bloqueoNivelHabilidadUltima = 10;

	/// <summary>
	/// Experience needed per level: level 3 needs 300 to reach level 4.
	/// </summary>
	public int expPorNivel = 100;

	int playerLevel = 1;
	int playerExp = 0;
	int playerCoins = 0;
	int playerHeroCoins = 0;
	string playerScene = string.Empty;
	Vector3 playerPosition = Vector3.zero;

	//Fecha (segundos desde 1970, UTC) en que termina cada boost
	int boostExpFin = 0;
	int boostCoinsFin = 0;
	int boostItemsFin = 0;

	//Fecha del servidor y momento (tiempo real) en que se leyo
	bool fechaServidorLeida = false;
	int fechaServidor = 0;
	float momentoFechaServidor = 0f;

	const string tabla = "player";
	const int segundosDia = 86400;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(this);
		}
	}

	public int GetPlayerLevel () {
		return playerLevel;
	}

	public int GetPlayerExp () {
		return playerExp;
	}

	public int GetRequiredExpToUpLevel () {
		return expPorNivel * playerLevel;
	}

	public int GetPlayerCoins () {
		return playerCoins;
	}

	public int GetPlayerHeroCoins () {
		return playerHeroCoins;
	}

	public string GetPlayerScenePosition () {
		return playerScene;
	}

	/// <summary>
	/// Adds (or with a negative amount takes) coins.
	/// </summary>
	public void UpdatePlayerCoins (int cantidad) {
		playerCoins += cantidad;
		GuardarValor("playerCoins", "" + playerCoins);
	}

	public void UpdatePlayerHeroCoins (int cantidad) {
		playerHeroCoins += cantidad;
		GuardarValor("playerHeroCoins", "" + playerHeroCoins);
	}

	/// <summary>
	/// Adds experience; each time it reaches GetRequiredExpToUpLevel the player goes up a level
	/// and the rest carries over. At maxPlayerLevel the experience stays at 0.
	/// </summary>
	public void UpdatePlayerExp (int cantidad) {
		int nivelAnterior = playerLevel;
		playerExp += cantidad;
		while (playerLevel < maxPlayerLevel && playerExp >= GetRequiredExpToUpLevel()) {
			playerExp -= GetRequiredExpToUpLevel();
			playerLevel++;
		}
		if (playerLevel >= maxPlayerLevel) {
			playerExp = 0;
		}
		if (playerLevel != nivelAnterior) {
			GuardarValor("playerLevel", "" + playerLevel);
		}
		GuardarValor("playerExp", "" + playerExp);
	}

	public bool ReadyBoostExp () {
		return boostExpFin > FechaServidor();
	}

	public bool ReadyBoostCoins () {
		return boostCoinsFin > FechaServidor();
	}

	public bool ReadyBoostItems () {
		return boostItemsFin > FechaServidor();
	}

	/// <summary>
	/// fechaFin is the boost's end date in seconds since 1970 (UTC), as HerramientasSistema.fechaActual.
	/// </summary>
	public void UpdateBoostExpDays (int fechaFin) {
		boostExpFin = fechaFin;
		GuardarValor("boostExpDays", "" + fechaFin);
		ActualizarDiasBoosts();
	}

	public void UpdateBoostCoinsDays (int fechaFin) {
		boostCoinsFin = fechaFin;
		GuardarValor("boostCoinsDays", "" + fechaFin);
		ActualizarDiasBoosts();
	}

	public void UpdateBoostItemsDays (int fechaFin) {
		boostItemsFin = fechaFin;
		GuardarValor("boostItemsDays", "" + fechaFin);
		ActualizarDiasBoosts();
	}

	/// <summary>
	/// Reads one value from the server (playerLevel, playerExp, playerCoins, playerHeroCoins,
	/// betaTester, superUser, ppX, ppY, ppZ, ppScene, boostExpDays, boostCoinsDays,
	/// boostItemsDays). An unset value keeps the one held here. The boosts first read the
	/// server's date.
	/// </summary>
	public IEnumerator GetValueBD (string campo) {
		if (ControlBD.instance.offlineMode) {
			yield break;
		}
		if (campo.StartsWith("boost") && !fechaServidorLeida) {
			yield return StartCoroutine(ControlBD.instance.Peticion("serverDate.php", new WWWForm(), gameObject, "FechaServidorLoad"));
		}
		yield return StartCoroutine(ControlBD.instance.ModifyBDTableData(gameObject, "ValueDataLoad", tabla, campo, "-1"));
	}

	private void ValueDataLoad (string textoWeb) {
		if (UpdaterBD.instance.VerificarDatosBD(textoWeb)) {
			string[] partes = textoWeb.Split(ControlBD.instance.separadorNormal);
			string campo = UpdaterBD.instance.LimpiarDataBD(partes[1]);
			if (partes[2] != "-1") {
				AsignarValor(campo, partes[2]);
			} else {
				UpdaterBD.instance.DebugInterno("El valor " + campo + " aun no existe en la base de datos");
			}
		}
	}

	private void AsignarValor (string campo, string valor) {
		switch (campo) {
			case "playerLevel": playerLevel = int.Parse(valor); break;
			case "playerExp": playerExp = int.Parse(valor); break;
			case "playerCoins": playerCoins = int.Parse(valor); break;
			case "playerHeroCoins": playerHeroCoins = int.Parse(valor); break;
			case "betaTester": betaTester = (valor == "1"); break;
			case "superUser": superUser = (valor == "1"); break;
			case "ppX": playerPosition.x = float.Parse(valor, CultureInfo.InvariantCulture); break;
			case "ppY": playerPosition.y = float.Parse(valor, CultureInfo.InvariantCulture); break;
			case "ppZ": playerPosition.z = float.Parse(valor, CultureInfo.InvariantCulture); break;
			case "ppScene": playerScene = valor; break;
			case "boostExpDays": boostExpFin = int.Parse(valor); break;
			case "boostCoinsDays": boostCoinsFin = int.Parse(valor); break;
			case "boostItemsDays": boostItemsFin = int.Parse(valor); break;
			default:
				ControlBD.instance.Consola("PlayerController no conoce el valor " + campo);
				break;
		}
		ActualizarDiasBoosts();
	}

	private void FechaServidorLoad (string textoWeb) {
		string[] partes = textoWeb.Split(ControlBD.instance.separadorNormal);
		if (partes[0] == "0") {
			fechaServidor = int.Parse(partes[1]);
			momentoFechaServidor = Time.realtimeSinceStartup;
			fechaServidorLeida = true;
		}
	}

	private void GuardarValor (string campo, string valor) {
		StartCoroutine(ControlBD.instance.ModifyBDTableData(gameObject, "ValueDataUpdate", tabla, campo, valor));
	}

	private void ValueDataUpdate (string textoWeb) {
		if (!UpdaterBD.instance.VerificarDatosBD(textoWeb)) {
			ControlBD.instance.Consola("PlayerController no ha podido guardar el valor: " + textoWeb);
		}
	}

	/// <summary>
	/// The server's date now: the one read plus the real time passed since. Before it is read
	/// (or offline) the device's date is used.
	/// </summary>
	private int FechaServidor () {
		if (fechaServidorLeida) {
			return fechaServidor + (int)(Time.realtimeSinceStartup - momentoFechaServidor);
		}
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// A started day counts whole: 1 second left reads 1 day, an ended boost 0.
	/// </summary>
	private void ActualizarDiasBoosts () {
		int ahora = FechaServidor();
		boostExpDaysLeft = DiasRestantes(boostExpFin, ahora);
		boostCoinsDaysLeft = DiasRestantes(boostCoinsFin, ahora);
		boostItemsDaysLeft = DiasRestantes(boostItemsFin, ahora);
	}

	private static int DiasRestantes (int fin, int ahora) {
		if (fin <= ahora) {
			return 0;
		}
		return (fin - ahora + segundosDia - 1) / segundosDia;
	}
}
