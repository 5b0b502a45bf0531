using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Start of the login scene. Logs in with the stored account when automatic login is on (or when
/// the player came back to change hero), otherwise draws the username and password form, which
/// can also enter offline mode. Once in, it loads the graphics resources and starts UpdaterBD.
/// Offline mode without beta access ends in RandomConnectRoom instead of the saved scene.
/// </summary>
public class MenuLogin : MonoBehaviour {

	/// <summary>
	/// The login of the current scene: a later instance replaces the earlier one.
	/// </summary>
	public static MenuLogin instance;

	public Texture2D backgroundImage;
	public GUISkin skin;

	//Modo offline sin beta: sala de torneo aleatoria
	public string versionJuego = "0.9";
	public string escenaTorneo = "ONLINE-Ciudadela";	//Debe contener ONLINE para que LoadingScreen no desconecte
	public string identificadorTorneo = "tournament";
	public int maxJugadoresTorneo = 10;
	private char separadorDatosRoom = '-';

	[HideInInspector] public bool activeMenu = false;
	string usuario = string.Empty;
	string password = string.Empty;
	string estadoLogin = string.Empty;
	bool procesandoLogin = false;
	bool conectandoSala = false;

	//Datos enviados en el login en curso, se guardan si es correcto
	string usuarioEnviado;
	string passwordEnviado;

	//Maquetacion sobre la pantalla de referencia de 1280x720
	Rect rectaCaja = new Rect(440f, 190f, 400f, 400f);
	Rect rectaTitulo = new Rect(470f, 200f, 340f, 40f);
	Rect rectaUsuarioTexto = new Rect(470f, 250f, 340f, 25f);
	Rect rectaUsuario = new Rect(470f, 275f, 340f, 35f);
	Rect rectaPasswordTexto = new Rect(470f, 320f, 340f, 25f);
	Rect rectaPassword = new Rect(470f, 345f, 340f, 35f);
	Rect rectaLogin = new Rect(470f, 400f, 340f, 45f);
	Rect rectaOffline = new Rect(470f, 455f, 340f, 45f);
	Rect rectaEstado = new Rect(470f, 520f, 340f, 50f);

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Coming back from "Change Hero" skips the form: online it logs in again with the stored
	/// account and the hero selection becomes mandatory; offline it enters offline mode again
	/// (offline mode always shows the hero selection).
	/// </summary>
	void Start () {
		if (ObscuredPrefs.GetBool("noLoginChangeHeroOffline")) {
			ObscuredPrefs.SetBool("noLoginChangeHeroOffline", false);
			EntrarModoOffline();
		} else if (ObscuredPrefs.GetBool("noLoginChangeHero")) {
			ObscuredPrefs.SetBool("noLoginChangeHero", false);
			Heroes.instance.seleccionHeroeObligatoria = true;
			StartCoroutine(LoginCuenta(ObscuredPrefs.GetString("username"), ObscuredPrefs.GetString("password")));
		} else if (ObscuredPrefs.GetBool("checklogin_automaticlogin")) {
			StartCoroutine(LoginCuenta(ObscuredPrefs.GetString("username"), ObscuredPrefs.GetString("password")));
		} else {
			activeMenu = true;
		}
	}

	void OnGUI () {
		if (!activeMenu) {
			return;
		}
		GUI.matrix = ConfiguracionGeneral.matrix;
		if (skin != null) {
			GUI.skin = skin;
		}
		GUI.DrawTexture(new Rect(0f, 0f, ConfiguracionGeneral.originalWidth, ConfiguracionGeneral.originalHeight), backgroundImage);
		GUI.Box(rectaCaja, string.Empty);
		GUI.Label(rectaTitulo, "Login");
		GUI.Label(rectaUsuarioTexto, "Username");
		usuario = GUI.TextField(rectaUsuario, usuario);
		GUI.Label(rectaPasswordTexto, "Password");
		password = GUI.PasswordField(rectaPassword, password, '*');

		// Nothing can be pressed while a login is waiting for the server.
		GUI.enabled = !procesandoLogin && usuario != string.Empty && password != string.Empty;
		if (GUI.Button(rectaLogin, "LOGIN")) {
			StartCoroutine(LoginCuenta(usuario, password));
		}
		GUI.enabled = !procesandoLogin;
		if (GUI.Button(rectaOffline, "PLAY OFFLINE")) {
			EntrarModoOffline();
		}
		GUI.enabled = true;
		GUI.Label(rectaEstado, estadoLogin);
	}

	/// <summary>
	/// Asks the server to check the account. The answer comes to RespuestaLogin.
	/// </summary>
	IEnumerator LoginCuenta (string usuarioLogin, string passwordLogin) {
		procesandoLogin = true;
		estadoLogin = "Connecting...";
		usuarioEnviado = usuarioLogin;
		passwordEnviado = passwordLogin;
		yield return StartCoroutine(ControlBD.instance.Login(gameObject, "RespuestaLogin", usuarioLogin, passwordLogin));
	}

	/// <summary>
	/// "0|#idUnico#|email" lets the player in and keeps the account for the windows and the next
	/// automatic login. Any other answer shows the failure on the form and goes no further.
	/// </summary>
	private void RespuestaLogin (string textoWeb) {
		procesandoLogin = false;
		string[] partes = textoWeb.Split(ControlBD.instance.separadorNormal);
		if (partes[0] == "0") {
			ObscuredPrefs.SetString("username", usuarioEnviado);
			ObscuredPrefs.SetString("password", passwordEnviado);
			ObscuredPrefs.SetString("idUnico", ControlBD.instance.idUnico);
			ObscuredPrefs.SetString("email", partes[2]);
			// MoreMenu's log out turns it off again.
			ObscuredPrefs.SetBool("checklogin_automaticlogin", true);
			ControlBD.instance.offlineMode = false;
			ControlBD.instance.betaOffline = false;
			estadoLogin = string.Empty;
			activeMenu = false;
			StartCoroutine(IniciarJuego());
		} else {
			if (textoWeb == string.Empty) {
				estadoLogin = "Connection Failure. Check your Internet connection.";
			} else if (partes.Length > 1) {
				estadoLogin = partes[1];
			} else {
				estadoLogin = "Login failed";
			}
			activeMenu = true;
		}
	}

	/// <summary>
	/// Plays without an account: nothing is read from or written to the server. A beta tester
	/// (flag kept from an online session) plays the world; anyone else ends in a tournament room.
	/// </summary>
	void EntrarModoOffline () {
		ControlBD.instance.offlineMode = true;
		ControlBD.instance.betaOffline = ObscuredPrefs.GetBool("BetaTesterActivadoOffline");
		activeMenu = false;
		StartCoroutine(IniciarJuego());
	}

	/// <summary>
	/// The graphics resources come first, as the hero selection draws from the atlases; then
	/// UpdaterBD loads the account and decides whether to show the selection.
	/// </summary>
	IEnumerator IniciarJuego () {
		yield return UpdaterBD.instance.StartCoroutine(UpdaterBD.instance.StartGraphicsResources());
		UpdaterBD.instance.StartUpdate();
	}

	/// <summary>
	/// Joins a tournament room chosen at random among the listed ones with room left, or creates
	/// one when there is none, and then loads the tournament scene. UpdaterBD starts it on every
	/// frame once all is loaded, so only the first call works.
	/// </summary>
	public IEnumerator RandomConnectRoom () {
		if (conectandoSala) {
			yield break;
		}
		conectandoSala = true;
		if (string.IsNullOrEmpty(PhotonNetwork.playerName)) {
			PhotonNetwork.playerName = "Guest" + (int)CRandom.Range(1000, 10000);
		}
		if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated) {
			PhotonNetwork.ConnectUsingSettings(versionJuego);
		}
		// The room list is filled once in the lobby.
		while (!PhotonNetwork.insideLobby) {
			yield return null;
		}
		while (!PhotonNetwork.inRoom) {
			RoomInfo[] salas = System.Array.FindAll(PhotonNetwork.GetRoomList(), s => s.name.Split(separadorDatosRoom)[2] == identificadorTorneo && s.playerCount < s.maxPlayers);
			if (salas.Length > 0) {
				PhotonNetwork.JoinRoom(salas[(int)CRandom.Range(0, salas.Length)].name);
			} else {
				// Same name layout as the arena rooms (owner, index, mode tag, max players, game
				// mode), so the arena and dungeon lists can read it and skip it by its tag.
				RoomOptions opciones = new RoomOptions();
				opciones.maxPlayers = (byte)maxJugadoresTorneo;
				PhotonNetwork.CreateRoom(PhotonNetwork.playerName + separadorDatosRoom + 0 + separadorDatosRoom + identificadorTorneo
				                         + separadorDatosRoom + maxJugadoresTorneo + separadorDatosRoom + 0, opciones, null);
			}
			// A failed join or create goes back to the lobby and is tried again.
			while (PhotonNetwork.connectionStateDetailed == PeerState.Joining) {
				yield return null;
			}
		}
		LoadingScreen.LoadLevel(escenaTorneo);
	}
}
