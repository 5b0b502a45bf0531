// Stand-in for Photon PUN classic 1.x: rooms as the lobby lists them and as the client is in them.
using System.Collections.Generic;

/// <summary>A room as the lobby lists it.</summary>
public class RoomInfo {
	public string name;
	public int maxPlayers;

	// Players in the room, the master client first.
	internal readonly List<PhotonPlayer> jugadores = new List<PhotonPlayer>();

	public int playerCount {
		get { return jugadores.Count; }
	}
}

/// <summary>A room. Hidden rooms are not listed; closed rooms cannot be joined.</summary>
public class Room : RoomInfo {
	public bool visible = true;
	public bool open = true;

	internal Room(string name, int maxPlayers) {
		this.name = name;
		this.maxPlayers = maxPlayers;
	}

	internal void Agregar(PhotonPlayer jugador) {
		jugador.sala = this;
		jugadores.Add(jugador);
	}

	internal void Quitar(PhotonPlayer jugador) {
		jugadores.Remove(jugador);
		jugador.sala = null;
	}
}
