// Stand-in for Photon PUN classic 1.x: the static API. One client, and the server is in the
// process: it keeps the room list, answers each request one frame later (through a hidden
// behaviour, Photon.ProcesadorRed) and sends the callbacks by name to every behaviour. Other
// players and rooms made by them exist only when a test adds them (the hooks at the end).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork {
	public static bool automaticallySyncScene;
	public static bool autoCleanUpPlayerObjects = true;
	public static NetworkingPeer networkingPeer = new NetworkingPeer();

	// The server's state. The objects are made on first use, so putting these fields back to
	// their start values (as the tests do between games) gives a new server.
	static PeerState estado = PeerState.PeerCreated;
	static Room sala;
	static PhotonPlayer local;
	static List<Room> listaSalas;
	static List<Action> listaPendientes;
	static Photon.ProcesadorRed procesador;

	static PhotonPlayer jugadorLocal {
		get { return local ?? (local = new PhotonPlayer(null)); }
	}

	static List<Room> salas {
		get { return listaSalas ?? (listaSalas = new List<Room>()); }
	}

	static List<Action> pendientes {
		get { return listaPendientes ?? (listaPendientes = new List<Action>()); }
	}

	public static PeerState connectionStateDetailed {
		get { return estado; }
	}

	/// <summary>True from the lobby until a disconnect completes.</summary>
	public static bool connected {
		get { return estado != PeerState.PeerCreated && estado != PeerState.Connecting; }
	}

	public static bool insideLobby {
		get { return estado == PeerState.JoinedLobby; }
	}

	public static bool inRoom {
		get { return estado == PeerState.Joined; }
	}

	/// <summary>The room this client is in (also while leaving it), or null.</summary>
	public static Room room {
		get { return sala; }
	}

	public static bool isMasterClient {
		get { return sala != null && jugadorLocal.isMasterClient; }
	}

	public static PhotonPlayer[] playerList {
		get { return sala != null ? sala.jugadores.ToArray() : new PhotonPlayer[0]; }
	}

	public static string playerName {
		get { return jugadorLocal.name; }
		set { jugadorLocal.name = value; }
	}

	/// <summary>Visible rooms, as the lobby lists them.</summary>
	public static RoomInfo[] GetRoomList() {
		return salas.FindAll(s => s.visible).ToArray();
	}

	/// <summary>Connects and joins the lobby on the next frame.</summary>
	public static bool ConnectUsingSettings(string gameVersion) {
		if (estado != PeerState.PeerCreated) {
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'PeerCreated'. Current state: " + estado);
			return false;
		}
		estado = PeerState.Connecting;
		Encolar(delegate {
			if (estado == PeerState.Connecting) {
				estado = PeerState.JoinedLobby;
			}
		});
		return true;
	}

	/// <summary>
	/// Creates the room and joins it on the next frame (OnCreatedRoom, OnJoinedRoom), or sends
	/// OnPhotonCreateRoomFailed when a room with that name exists.
	/// </summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) {
		if (estado != PeerState.JoinedLobby) {
			Debug.LogError("CreateRoom failed. Client is not in the lobby. State: " + estado);
			return false;
		}
		estado = PeerState.Joining;
		int maximo = roomOptions != null ? roomOptions.maxPlayers : 0;
		Encolar(delegate {
			if (estado != PeerState.Joining) {
				return;
			}
			if (BuscarSala(roomName) != null) {
				estado = PeerState.JoinedLobby;
				Engine.Broadcast("OnPhotonCreateRoomFailed");
				return;
			}
			Room nueva = new Room(roomName, maximo);
			salas.Add(nueva);
			Entrar(nueva);
			Engine.Broadcast("OnCreatedRoom");
			Engine.Broadcast("OnJoinedRoom");
		});
		return true;
	}

	/// <summary>
	/// Joins the room on the next frame (OnJoinedRoom), or sends OnPhotonJoinRoomFailed when it is
	/// missing, closed or full.
	/// </summary>
	public static bool JoinRoom(string roomName) {
		if (estado != PeerState.JoinedLobby) {
			Debug.LogError("JoinRoom failed. Client is not in the lobby. State: " + estado);
			return false;
		}
		estado = PeerState.Joining;
		Encolar(delegate {
			if (estado != PeerState.Joining) {
				return;
			}
			Room buscada = BuscarSala(roomName);
			if (buscada == null || !buscada.open || (buscada.maxPlayers > 0 && buscada.playerCount >= buscada.maxPlayers)) {
				estado = PeerState.JoinedLobby;
				Engine.Broadcast("OnPhotonJoinRoomFailed");
				return;
			}
			Entrar(buscada);
			Engine.Broadcast("OnJoinedRoom");
		});
		return true;
	}

	/// <summary>Leaves the room on the next frame (OnLeftRoom) and goes back to the lobby.</summary>
	public static bool LeaveRoom() {
		if (estado != PeerState.Joined) {
			Debug.LogWarning("LeaveRoom() failed. Client is not in a room. State: " + estado);
			return false;
		}
		estado = PeerState.Leaving;
		Encolar(delegate {
			if (sala == null) {
				return;
			}
			Salir();
			if (estado == PeerState.Leaving) {
				estado = PeerState.JoinedLobby;
			}
			Engine.Broadcast("OnLeftRoom");
		});
		return true;
	}

	/// <summary>
	/// Disconnects on the next frame: leaves the room first if in one (OnLeftRoom), then
	/// OnDisconnectedFromPhoton.
	/// </summary>
	public static void Disconnect() {
		if (estado == PeerState.PeerCreated || estado == PeerState.Disconnecting) {
			return;
		}
		estado = PeerState.Disconnecting;
		Encolar(delegate {
			if (estado != PeerState.Disconnecting) {
				return;
			}
			if (sala != null) {
				Salir();
				Engine.Broadcast("OnLeftRoom");
			}
			estado = PeerState.PeerCreated;
			Engine.Broadcast("OnDisconnectedFromPhoton");
		});
	}

	/// <summary>
	/// The master client removes a player from the room. Another player leaves on the next frame
	/// (OnPhotonPlayerDisconnected); this client, when kicked, leaves the room.
	/// </summary>
	public static void CloseConnection(PhotonPlayer kickPlayer) {
		if (!isMasterClient || kickPlayer == null) {
			Debug.LogError("CloseConnection: only the master client can kick players.");
			return;
		}
		if (kickPlayer == jugadorLocal) {
			LeaveRoom();
			return;
		}
		Room desde = sala;
		Encolar(delegate {
			if (kickPlayer.sala == desde) {
				RemoveRemotePlayer(kickPlayer);
			}
		});
	}

	/// <summary>Loads the scene through the engine. Other clients would follow it with
	/// automaticallySyncScene; there are none in the process.</summary>
	public static void LoadLevel(string levelName) {
		Application.LoadLevel(levelName);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) {
		return Instantiate(prefabName, position, rotation, group, null);
	}

	/// <summary>
	/// Clones the prefab registered with that name (Engine.RegisterPrefab), with a new view id and
	/// the data as its instantiationData.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) {
		GameObject prefab = Engine.Prefab(prefabName);
		if (prefab == null) {
			Debug.LogError("PhotonNetwork.Instantiate: no prefab named " + prefabName);
			return null;
		}
		GameObject nuevo = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		PhotonView vista = nuevo.GetComponent<PhotonView>();
		if (vista == null) {
			vista = nuevo.AddComponent<PhotonView>();
		}
		vista.Registrar();
		vista.isMine = true;
		vista.instantiationData = data;
		return nuevo;
	}

	public static void Destroy(GameObject targetGo) {
		UnityEngine.Object.Destroy(targetGo);
	}

	// ---------------------------------------------------------------- the in-process server

	static Room BuscarSala(string nombre) {
		return salas.Find(s => s.name == nombre);
	}

	static void Entrar(Room destino) {
		destino.Agregar(jugadorLocal);
		sala = destino;
		estado = PeerState.Joined;
	}

	// This client leaves its room; an empty room is closed.
	static void Salir() {
		sala.Quitar(jugadorLocal);
		if (sala.playerCount == 0) {
			salas.Remove(sala);
		}
		sala = null;
	}

	// Keeps the answer for the next frame; the hidden behaviour is made when missing.
	static void Encolar(Action respuesta) {
		pendientes.Add(respuesta);
		if (procesador == null) {
			GameObject objeto = new GameObject("RedPhoton");
			UnityEngine.Object.DontDestroyOnLoad(objeto);
			procesador = objeto.AddComponent<Photon.ProcesadorRed>();
		}
	}

	// Run by the current hidden behaviour once a frame (one left over from an earlier game does nothing).
	internal static void ProcesarPendientes(Photon.ProcesadorRed quien) {
		if (!ReferenceEquals(quien, procesador)) {
			return;
		}
		Action[] respuestas = pendientes.ToArray();
		pendientes.Clear();
		foreach (Action respuesta in respuestas) {
			respuesta();
		}
	}

	// ---------------------------------------------------------------- test hooks

	/// <summary>Another player joins the room this client is in (OnPhotonPlayerConnected).</summary>
	public static PhotonPlayer AddRemotePlayer(string name) {
		if (sala == null) {
			throw new InvalidOperationException("AddRemotePlayer: this client is not in a room");
		}
		PhotonPlayer jugador = new PhotonPlayer(name);
		sala.Agregar(jugador);
		Engine.Broadcast("OnPhotonPlayerConnected", jugador);
		return jugador;
	}

	/// <summary>
	/// Another player leaves its room; in this client's room that sends OnPhotonPlayerDisconnected
	/// (the next player becomes master if it was the master). An empty room is closed.
	/// </summary>
	public static void RemoveRemotePlayer(PhotonPlayer player) {
		Room desde = player.sala;
		if (desde == null || player == jugadorLocal) {
			return;
		}
		desde.Quitar(player);
		if (desde.playerCount == 0) {
			salas.Remove(desde);
		}
		if (desde == sala) {
			Engine.Broadcast("OnPhotonPlayerDisconnected", player);
		}
	}

	/// <summary>A room made by other players, listed in the lobby; the first name is its master.</summary>
	public static Room AddListedRoom(string name, int maxPlayers, params string[] playerNames) {
		Room nueva = new Room(name, maxPlayers);
		foreach (string nombre in playerNames) {
			nueva.Agregar(new PhotonPlayer(nombre));
		}
		salas.Add(nueva);
		return nueva;
	}
}
