using UnityEngine;
using System.Collections;

/// <summary>
/// Drives startup: loads heroes, player values, missions and items in sequence, draws a progress
/// box, and opens a scene once every ready flag is set.
/// </summary>
public class UpdaterBD : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake with no duplicate check, so a later instance replaces the earlier
	/// reference.
	/// </summary>
	public static UpdaterBD instance;

	public bool inToStart = false; //Si TRUE significa que ha terminado la incorporacion del sistema
	public bool debugInterno = false;
	public bool datosActualizados = false;
	public bool datosConErrores = false;
	/// <summary>
	/// Static so Update can test it together with the matching flags on MissionsControl,
	/// ItemsControl and EnemiesControl.
	/// </summary>
	public static bool errorToStart = false;
	public static string globalStatus = string.Empty;
	float tiempo_total_consultas = 0; //Lleva la suma de los lapsos de tiempo que se gastan en cada consulta a la base de datos, incluido tiempo de respuesta del servidor
	float consulta_mas_larga = 0; //Lleva el tiempo de la consulta mas lenta de toda la building
	int countConsultas = 0; //Cuantas consultas a la bd se han hecho desde este codigo
	string id_consulta_mas_larga = string.Empty; //Lleva el identificador de la consulta mas larga
	//Visual
	public Texture2D backgroundImage;
	public GUISkin skin;
	public string estadoActual = string.Empty;
	public string microEstadoActual = string.Empty;

	public bool selectHeroe = false;
	public bool guiActive = true;
	
	void Awake () {
		instance = GetComponent<UpdaterBD>();
		debugInterno = false;
	}

	public void StartUpdate () {
		estadoActual = "Update Initialized";
		microEstadoActual = "Connecting to zalreren...";
		ControlBD.instance.Consola ("Actualizacion de la base de datos iniciada");
		StartCoroutine(StartHeroeSelection()); //Debes iniciar primero con el HeroeSelection, de lo contrario puede darse la situacion de que la poseis no funcione por no estar inicializado
	}

	/// <summary>
	/// Runs every frame. Error flags are tested first and in order, so only the first one set is
	/// logged, and the scene-loading branch is never reached while any of them is set.
	/// </summary>
	void Update () {
		//Codigo de reseteo de errores
		//Error en el UpdaterBD.cs
		if (errorToStart) {
			Debug.LogError ("Se ha parado la inicializacion, fallo en el codigo UpdaterBD, texto: " + globalStatus);
		} else if (MissionsControl.errorToStart) { //Error en el MissionControl.cs
			Debug.LogError ("Se ha parado la inicializacion, fallo en el codigo MissionsControl, texto: " + MissionsControl.globalStatus);
		} else if (ItemsControl.errorToStart) { //Error en el ItemControl.cs
			Debug.LogError ("Se ha parado la inicializacion, fallo en el codigo ItemsControl, texto: " + ItemsControl.globalStatus);
		} else if (EnemiesControl.errorToStart) { //Error en el EnemiesControl.cs
			Debug.LogError ("Se ha parado la inicializacion, fallo en el codigo EnemiesControl, texto: " + EnemiesControl.globalStatus);
		}


		else if (inToStart && MissionsControl.inToStart && ItemsControl.inToStart && EnemiesControl.inToStart) { //Una vez se ha terminado de reorganizar
			// Cleared so the scene is opened once, not again on every later frame.
			inToStart = false;
			estadoActual = "All Done!";
			microEstadoActual = "Building your World...";
			// Offline mode without beta access goes to a random room and never uses the saved
			// scene.
			if (ControlBD.instance.offlineMode && !ControlBD.instance.betaOffline) {
				StartCoroutine(MenuLogin.instance.RandomConnectRoom());
			} else {
				string ppScene = PlayerController.instance.GetPlayerScenePosition();
                // An empty saved scene, or a load that throws, falls back to the default city.
                if (ppScene != string.Empty) {
                    try { //Siempre hay riesgo de que exista cualquier fallo de programacion no detectado
                        LoadingScreen.LoadLevel (ppScene);
                    } catch {
                        LoadingScreen.LoadLevel ("WORLD-Ciudadela");
                    }
				} else {
					LoadingScreen.LoadLevel ("WORLD-Ciudadela");
				}
			}
		}
	}

	/// <summary>
	/// Each atlas is loaded only after the previous one finishes, and microEstadoActual names the
	/// one in progress.
	/// </summary>
	public IEnumerator StartGraphicsResources () {

		estadoActual = "Getting General Data";
		//---------------------------------------------El codigo de comprobacion de niveles del personaje
		DebugInterno("Acceso a la GPU ----------------- NEW ITEM ------------------------------");
		microEstadoActual = "Loading graphics resources...";
		yield return StartCoroutine(MainGUIAtlas.instance.LoadResourcesFromAtlas());

		microEstadoActual = "Loading advanced resources...";
		yield return StartCoroutine(AdvancedGUIAtlas.instance.LoadResourcesFromAtlas());

		microEstadoActual = "Loading Arena resources...";
		yield return StartCoroutine(ArenaImagesAtlas.instance.LoadResourcesFromAtlas());

		microEstadoActual = "Loading more resources... ;)";
		yield return StartCoroutine(LoadingImagesAtlas.instance.LoadResourcesFromAtlas());

		Heroes.inToStart = true;
		DebugInterno("---------------------------------------------------------------------");
	}

	/// <summary>
	/// Downloads heroes and the base player values, then either opens hero selection or continues
	/// straight into ActualizadorDeDatosBD.
	/// </summary>
	public IEnumerator StartHeroeSelection () {
		//Primero veo si he seleccionado al menos un personaje
		estadoActual = "Getting User Data";
		//---------------------------------------------El codigo de comprobacion de niveles del personaje
		DebugInterno("Heroes.cs----------------- NEW ITEM ------------------------------");
		microEstadoActual = "Downloading Heroes data...";
		yield return StartCoroutine(Heroes.instance.LoadAllHeroes());
		Heroes.inToStart = true;
		DebugInterno("---------------------------------------------------------------------");

		DebugInterno("UpdaterBD.cs----------------- NEW ITEM ------------------------------");

		microEstadoActual = "Downloading General data...";
		yield return StartCoroutine(PlayerController.instance.GetValueBD("playerLevel")); //Es obligatorio el nivel en general
        // The flag is set at max level in every mode, but cleared only when online, so offline
        // play keeps the last stored value.
        if (PlayerController.instance.GetPlayerLevel() >= PlayerController.maxPlayerLevel) {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("maxLevelTorunamentReached", true);
        }
        else if (PlayerController.instance.GetPlayerLevel() < PlayerController.maxPlayerLevel && !ControlBD.instance.offlineMode) {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("maxLevelTorunamentReached", false);
        }
		yield return StartCoroutine(PlayerController.instance.GetValueBD("playerExp")); 
		yield return StartCoroutine(PlayerController.instance.GetValueBD("playerCoins")); 
		yield return StartCoroutine(PlayerController.instance.GetValueBD("playerHeroCoins")); 
		DebugInterno("---------------------------------------------------------------------");
		//Retorno todos los personajes a su estado inicial o los fijo, supongo que en funcion de si la seleccion de personajes es obligatoria o no
		Heroes.instance.ConfigurarEstadoHeroes();
		//-------------------------------------------------
		//Codigo de decision de continuar
		if (selectHeroe || Heroes.instance.seleccionHeroeObligatoria || ControlBD.instance.offlineMode) { //Si hay personajes nuevos para agregar, o la seleccion de personajes es obligatoria
			// This branch does not start ActualizadorDeDatosBD and hides the loader GUI so the
			// selection menu is visible.
			guiActive = false;
			HeroeSelection.instance.ActiveMenu();
			HeroeSelection.instance.LateStart(); //Le indico que rehaga los datos de inicio, ya que asi no debe haberlo.
		} else {//Sino continuo la carga general de la BBDD
			StartCoroutine(ActualizadorDeDatosBD());
		}
	}

	/// <summary>
	/// Turns the loader GUI back on, since the hero-selection branch may have hidden it.
	/// </summary>
	public IEnumerator ActualizadorDeDatosBD () {
		guiActive = true;
		//Primero veo si he seleccionado al menos un personaje
		estadoActual = "Getting User Data";
		DebugInterno("UpdaterBD.cs----------------- NEW ITEM ------------------------------");
		//---------------------------------------------El codigo de comprobacion de niveles del personaje
		microEstadoActual = "Checking initial data...";
		yield return StartCoroutine(InitialData.instance.IniciarCuentaRegistrada());
		InitialData.inToStart = true;
		DebugInterno("---------------------------------------------------------------------");
		DebugInterno("UpdaterBD.cs----------------- NEW ITEM ------------------------------");

		microEstadoActual = "Downloading General data...";
		yield return StartCoroutine(PlayerController.instance.GetValueBD("playerLevel")); //Es obligatorio el nivel en general
		yield return StartCoroutine(PlayerController.instance.GetValueBD("playerExp")); 
		yield return StartCoroutine(PlayerController.instance.GetValueBD("playerCoins")); 
		yield return StartCoroutine(PlayerController.instance.GetValueBD("playerHeroCoins")); 
        yield return StartCoroutine(PlayerController.instance.GetValueBD ("betaTester"));
        // Same rule as the max-level flag: it is set whenever the player is a beta tester, and
        // cleared only when neither offline mode nor beta offline is active.
        if (PlayerController.instance.betaTester) {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool ("BetaTesterActivadoOffline", true);
        }
        else if (!ControlBD.instance.betaOffline && !ControlBD.instance.offlineMode) {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool ("BetaTesterActivadoOffline", false);
        }
        yield return StartCoroutine(PlayerController.instance.GetValueBD("superUser"));
        yield return StartCoroutine(PlayerController.instance.GetValueBD ("ppX"));
        yield return StartCoroutine(PlayerController.instance.GetValueBD ("ppY"));
        yield return StartCoroutine(PlayerController.instance.GetValueBD ("ppZ"));
        yield return StartCoroutine(PlayerController.instance.GetValueBD ("ppScene"));
		yield return StartCoroutine(PlayerController.instance.GetValueBD ("boostExpDays"));
		yield return StartCoroutine(PlayerController.instance.GetValueBD ("boostCoinsDays"));
		yield return StartCoroutine(PlayerController.instance.GetValueBD ("boostItemsDays"));
		//--------------------------------------------Item de ItemsControl.cs
		ItemsControl.inToStart = true;
		DebugInterno("---------------------------------------------------------------------");

		//--------------------------------------------------Misiones (Tengo que actualizar el personaje primero)
		DebugInterno("UpdaterBD.cs----------------- NEW ITEM ------------------------------");
		microEstadoActual = "Downloading missions data...";

		yield return StartCoroutine(MissionsControl.instance.LoadAllMissions());

		microEstadoActual = "Initializing missions control";
		yield return StartCoroutine(MissionsControl.instance.StartMissionsControl());

		//------------------------------------------Item de MissionsControl.cs
		MissionsControl.inToStart = true;
		DebugInterno("---------------------------------------------------------------------");
	
		//-------------------------------Items
		DebugInterno("UpdaterBD.cs----------------- NEW ITEM ------------------------------");
		microEstadoActual = "Downloading items data...";

		yield return StartCoroutine(ItemsControl.instance.LoadAllItems());
		yield return StartCoroutine(ItemsControl.instance.ControlItemsImage());

		DebugInterno("---------------------------------------------------------------------");
		ShowMuestreo();
		yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (1)); //El codigo sigue ejecutandose con un segundo de retraso
		// Set after the one-second real-time wait, so the scene load in Update starts no sooner.
		// ItemsControl's flag was raised before its items loaded, but it cannot trigger the load
		// alone.
		inToStart = true;
	}
	
	/// <summary>
	/// GUI.matrix scales the reference resolution to the screen. Nothing is drawn until
	/// estadoActual has text.
	/// </summary>
	public void OnGUI () {
		useGUILayout = true;
		GUI.matrix = ConfiguracionGeneral.matrix;
		if (estadoActual != string.Empty && guiActive) {
			GUI.DrawTexture(new Rect (0f, 0f, ConfiguracionGeneral.originalWidth, ConfiguracionGeneral.originalHeight), backgroundImage);
			GUI.skin = skin;

			float ancho = 400f;
			float alto = 100f;
			
			// Centres a 400x100 box. With a 1280x720 reference the box starts at (440, 310).
			Rect position = new Rect((ConfiguracionGeneral.originalWidth-ancho)/2, (ConfiguracionGeneral.originalHeight-alto)/2, ancho, alto);
			if (InternetConexion.thereIsConnection) {
				GUILayout.BeginArea (position, GUI.skin.box);
				// The skin needs at least one custom style for the title label.
				GUILayout.Label (estadoActual, GUI.skin.customStyles[0]);
				GUILayout.Label (microEstadoActual);
				GUILayout.EndArea ();
			} else if (!InternetConexion.thereIsConnection) {
				GUILayout.BeginArea (position, GUI.skin.box);
				GUILayout.Label ("Connection Failure", GUI.skin.customStyles[0]);
				GUILayout.Label ("Check your Internet connection. We are fixing server bugs.");
				GUILayout.EndArea ();
			}
		}
	}

	//Esta funcion comprueba las respuestas positivas o negativas de la Base de Datos, devuelve false o true segun el resultado
	public bool VerificarDatosBD (string textoWeb) {
		// The status code is the text before the first separator. Codes 0, 1, 2 and 4 return true
		// and 3 returns false. A null response throws.
		if (textoWeb.Split(ControlBD.instance.separadorNormal)[0] == "0") { //Si existe ese item en la BBDD y ha hecho bien la lectura
			DebugInterno ("EXITO EN BD: Campo correctamente recuperado de la base de datos\nDatos Recuperados: " + textoWeb);
			return true;
		} else if (textoWeb.Split(ControlBD.instance.separadorNormal)[0] == "1") { //Si existe ese item en la tabla y lo ha modificado correctamente
			DebugInterno ("EXITO EN BD: Campo correctamente modificado en la Base de Datos\nDatos Recuperados: " + textoWeb);
			return true;
		} else if (textoWeb.Split(ControlBD.instance.separadorNormal)[0] == "2") { //Si no existia ese item en la tabla y por tanto lo ha creado
			DebugInterno ("EXITO EN BD: Se ha creado la instancia en la tabla, ya que este item no existia anteriormente\nDatos Recuperados: " + textoWeb);
			return true;
		} else if (textoWeb.Split(ControlBD.instance.separadorNormal)[0] == "3") { //Si no ha podido realizarse con exito la operacion ni con existencia, ni con modificacion, ni con creacion
			Debug.LogError ("ERROR EN LA BD: El item no ha podido ser recuperado: " + textoWeb);
			return false;
		} else if (textoWeb.Split(ControlBD.instance.separadorNormal)[0] == "4") { //Estos datos van en la ultima columna, son los que devuelven los valores de la query, preferentemente los que hacen Query Data...
			DebugInterno ("EXITO EN LA BD: Se ha recuerado la celda completa\nDatos Recuperados: " + textoWeb);
			return true;
		} else { //Si los datos no se pueden leer, puede ser por varios motivos, siendo el principal que hayas hardcodeado ERROR en vez de Error... Por ello primero actualizo los datos de la BBDD, si la linea sigue quebrada es que no se puede ejecutar este codigo
			// Any other code lands here, including an empty response. This switches the server URL
			// before returning false.
			Debug.LogError ("La BD ha devuelto un valor no reconocido: " + textoWeb);
			ControlBD.UpdateUrlServer(); //Cambio la url del servidor
			return false;
		}
	}
	
	//Con esta funcion limpio la basura de lo que envia la BD #2# y devuelvo un ID en entero
	public int LimpiarIDUnico (string idUnicoBD) {
		// Removes every '#', so "#2#" gives 2. Non-numeric or empty input throws FormatException,
		// and values outside int range throw OverflowException.
		idUnicoBD = idUnicoBD.Replace ("#", string.Empty);
		return int.Parse (idUnicoBD);
	}

	//Con esta funcion limpio la basura de lo que envia la BD #2# y devuelvo un ID en entero
	public string LimpiarDataBD (string idUnicoBD) {
		// Removes every '#', including any inside the value.
		idUnicoBD = idUnicoBD.Replace ("#", string.Empty);
		return idUnicoBD;
	}

	//Muestra el muestreo de la funcion, es perfectamente inutil, este es un script que no suele ejecutarse muchas veces, por lo que la carga computacional es negligible
	public void ShowMuestreo () {
		if (debugInterno) {
			Debug.LogWarning ("Muestreo final de UpdaterBD.cs\nTotal de Querys Ejecutadas: " + countConsultas +
				"\nTiempo utilizado: " + tiempo_total_consultas + "\nConsulta mas lenta (" + id_consulta_mas_larga + "): " + consulta_mas_larga + "\n\n\n");
		}
	}

	//Reinicializa el muestreo
	public void ResetMuestreo () {
		countConsultas = 0;
		tiempo_total_consultas = 0;
		id_consulta_mas_larga = string.Empty;
		consulta_mas_larga = 0;
	}

	public void DebugInterno (string textToDebug) {
	}

	//HistoricoMuestreo, te aporta un tiempo en milisegundos que has tardado en reemplazar un valor
	public void MuestreoWithStats (float tiempoConsulta, string controller) {
		countConsultas ++;
		tiempo_total_consultas += tiempoConsulta;
		// Strictly greater, so on a tie the first controller keeps the record.
		if (tiempoConsulta > consulta_mas_larga) {
			consulta_mas_larga = tiempoConsulta;
			id_consulta_mas_larga = controller;
		}
		DebugInterno ("Tiempo consumido en la consulta " + countConsultas + " (Apartado Missions): " + tiempoConsulta);
	}
}
