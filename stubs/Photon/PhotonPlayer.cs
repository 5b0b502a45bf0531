// Stand-in for Photon PUN classic 1.x: a player in a room (this client or one a test added).

/// <summary>A player. The master client of a room is the one that has been in it longest.</summary>
public class PhotonPlayer {
	public string name;

	// The room the player is in, or null.
	internal Room sala;

	internal PhotonPlayer(string name) {
		this.name = name;
	}

	public bool isMasterClient {
		get { return sala != null && sala.jugadores.Count > 0 && sala.jugadores[0] == this; }
	}
}
