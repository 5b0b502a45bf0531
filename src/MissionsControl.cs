using UnityEngine;
using System.Collections;

/// <summary>
/// Catalogue of the missions (quests) and their state for the account: assigned, progress and
/// completed, kept on the server in the table "missions", one row per mission id. missions[n]
/// must be the mission whose idUnico is n, since items name their missions by id
/// (ItemsControl.Items.asignedMissions).
/// </summary>
public class MissionsControl : MonoBehaviour {

	public static MissionsControl instance;

	public static bool inToStart = false; //Si TRUE las misiones estan cargadas y ordenadas
	public static bool errorToStart = false;
	public static string globalStatus = string.Empty;

	//Misiones asignadas ahora mismo y limite de misiones asignadas a la vez
	public static int misionesAsignadas = 0;
	public static int maximoMisionesAsignadas = 6;

	public Missions[] missions;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (instance != this) {
			Destroy(this);
		}
	}

	/// <summary>
	/// Reads the state of every mission of the account. Rows the server has no value for ("-1")
	/// keep the mission's initial state.
	/// </summary>
	public IEnumerator LoadAllMissions () {
		yield return StartCoroutine(ControlBD.instance.ModifyBDTableData(gameObject, "AllMissionsDataLoad", "missions", "-1", "-2"));
	}

	private void AllMissionsDataLoad (string textoWeb) {
		if (UpdaterBD.instance.VerificarDatosBD(textoWeb)) {
			// The status code and its separator are dropped before splitting the rows.
			textoWeb = textoWeb.Substring(2, textoWeb.Length - 2);
			string[] filas = textoWeb.Split(ControlBD.instance.sepV);
			for (int i = 0; i < filas.Length; i++) {
				ProcesarMisionBD(filas[i]);
			}
		} else {
			errorToStart = true;
			globalStatus = "No se han podido leer las misiones: " + textoWeb;
		}
	}

	/// <summary>
	/// One row is "#id#", the separator and the value: asignada, numActual and completada joined
	/// by sepD, as ActualizarServidor writes them. Example: "#2#" + "1" + sepD + "3" + sepD + "0" is
	/// mission 2 assigned with 3 done.
	/// </summary>
	private void ProcesarMisionBD (string fila) {
		if (fila == string.Empty) {
			return;
		}
		string[] campos = fila.Split(ControlBD.instance.separadorNormal);
		if (campos[1] == "-1") {
			return;
		}
		Missions mision = BuscarMision(UpdaterBD.instance.LimpiarIDUnico(campos[0]));
		if (mision == null) {
			UpdaterBD.instance.DebugInterno("La mision " + campos[0] + " del servidor no existe en el catalogo");
			return;
		}
		string[] datos = campos[1].Split(ControlBD.instance.sepD);
		mision.asignada = datos[0] == "1";
		mision.numActual = int.Parse(datos[1]);
		mision.completada = datos[2] == "1";
	}

	Missions BuscarMision (int idUnico) {
		for (int i = 0; i < missions.Length; i++) {
			if (missions[i].idUnico == idUnico) {
				return missions[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Orders the missions by idUnico, checks that each one sits at the index of its id and counts
	/// the assigned ones.
	/// </summary>
	public IEnumerator StartMissionsControl () {
		Missions auxiliar;
		for (int i = 1; i < missions.Length; i++) {
			for (int e = 0; e < missions.Length - 1; e++) {
				if (missions[e].idUnico > missions[e + 1].idUnico) {
					auxiliar = missions[e];
					missions[e] = missions[e + 1];
					missions[e + 1] = auxiliar;
				}
			}
		}
		misionesAsignadas = 0;
		for (int i = 0; i < missions.Length; i++) {
			if (missions[i].idUnico != i) {
				errorToStart = true;
				globalStatus = "La mision en la posicion " + i + " tiene el id " + missions[i].idUnico + ", los ids deben ir de 0 en adelante sin huecos";
				yield break;
			}
			if (missions[i].asignada) {
				misionesAsignadas++;
			}
		}
		yield return null;
	}

	/// <summary>
	/// An item was looted: every assigned getItem mission among the item's missions advances by 1.
	/// </summary>
	public void CogerItem (int[] asignedMissions) {
		for (int i = 0; i < asignedMissions.Length; i++) {
			if (missions[asignedMissions[i]].mission_type == Missions.missionType.getItem && missions[asignedMissions[i]].asignada) {
				missions[asignedMissions[i]].ActualizarMision(1);
			}
		}
	}

	private void MissionDataUpdate (string textoWeb) {
		if (!UpdaterBD.instance.VerificarDatosBD(textoWeb)) {
			Debug.LogWarning("No se ha podido guardar la mision en el servidor: " + textoWeb);
		}
	}

	[System.Serializable]
	public class Missions {
		public int idUnico = -1;
		public missionType mission_type;
		public string missionTitle = string.Empty;
		public string shortMissionTitle = string.Empty;
		public string missionDescription = string.Empty;
		public string missionFinalComment = string.Empty;	//Lo que dice el NPC una vez completada
		public int nivelMision;							//Nivel minimo para aceptarla
		public int numToComplete = 1;
		public int coins;
		public int experiencia;
		public int[] idItemsWin = new int[0];				//Indices de ItemsControl.instance.items que se ganan

		[HideInInspector] public int numActual;
		[HideInInspector] public bool asignada;
		[HideInInspector] public bool completada;

		/// <summary>
		/// The value is the mission's icon in the Missions window (enemy, normal, place, NPC, arena,
		/// dungeon): getItem is a normal mission.
		/// </summary>
		public enum missionType {
			getItem = 1
		}

		/// <summary>
		/// Accepts the mission. It starts from 0 and counts against maximoMisionesAsignadas.
		/// </summary>
		public void IniciarMision () {
			if (!asignada && !completada) {
				asignada = true;
				numActual = 0;
				misionesAsignadas++;
				ActualizarServidor();
			}
		}

		/// <summary>
		/// Adds valor to the progress of an assigned mission, up to numToComplete.
		/// </summary>
		public void ActualizarMision (int valor) {
			if (asignada && !completada && numActual < numToComplete) {
				numActual = Mathf.Min(numActual + valor, numToComplete);
				ActualizarServidor();
			}
		}

		/// <summary>
		/// Hands in a finished mission: it is marked completed first, so the prize items are not
		/// held back by this mission (ItemsControl.Items.CogerItem), then coins, experience (below
		/// the level cap) and items are given.
		/// </summary>
		public void Terminar () {
			if (asignada && !completada && numActual >= numToComplete) {
				completada = true;
				asignada = false;
				misionesAsignadas--;
				ActualizarServidor();
				if (coins > 0) {
					PlayerController.instance.UpdatePlayerCoins(coins);
				}
				if (experiencia > 0 && PlayerController.instance.GetPlayerLevel() < PlayerController.maxPlayerLevel) {
					PlayerController.instance.UpdatePlayerExp(experiencia);
				}
				for (int i = 0; i < idItemsWin.Length; i++) {
					ItemsControl.instance.items[idItemsWin[i]].CogerItem(1);
				}
			}
		}

		/// <summary>
		/// Drops an assigned mission. Its progress is lost and it can be accepted again.
		/// </summary>
		public void Eliminar () {
			if (asignada) {
				asignada = false;
				numActual = 0;
				misionesAsignadas--;
				ActualizarServidor();
			}
		}

		/// <summary>
		/// Writes the mission's state to its row, without waiting for the reply.
		/// </summary>
		public void ActualizarServidor () {
			string sepD = ControlBD.instance.sepD.ToString();
			string valor = (asignada ? "1" : "0") + sepD + numActual + sepD + (completada ? "1" : "0");
			instance.StartCoroutine(ControlBD.instance.ModifyBDTableData(instance.gameObject, "MissionDataUpdate", "missions", "" + idUnico, valor));
		}
	}
}
