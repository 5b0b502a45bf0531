using UnityEngine;

/// <summary>
/// Tells the scripts whether the game runs online. connected is true only while Photon is
/// connected and inside a room in an online scene (name containing PVP, PVE or ONLINE); the world
/// and town scenes are played offline even while queued in an arena or dungeon room. Online, the
/// scripts send RPCs and use PhotonNetwork.Instantiate; offline, they act locally.
/// </summary>
public class GameLogic : MonoBehaviour {

	public static bool connected = false;

	void Awake() {
		ComprobarConexion();
	}

	void OnLevelWasLoaded() {
		ComprobarConexion();
	}

	void Update() {
		ComprobarConexion();
	}

	void OnDestroy() {
		// Una escena sin GameLogic se juega sin conexión.
		connected = false;
	}

	void ComprobarConexion() {
		string escena = Application.loadedLevelName;
		connected = PhotonNetwork.connected && PhotonNetwork.inRoom &&
			(escena.Contains("PVP") || escena.Contains("PVE") || escena.Contains("ONLINE"));
	}
}
