// Stand-in for Photon PUN classic 1.x: the small types the game names (connection states, RPC
// targets, room options, lobby, the peer and the serialization arguments).

/// <summary>Connection states, in the order a client goes through them.</summary>
public enum PeerState {
	PeerCreated,
	Connecting,
	JoinedLobby,
	Joining,
	Joined,
	Leaving,
	Disconnecting
}

/// <summary>Who runs an RPC. With one client in the process, All is this client.</summary>
public enum PhotonTargets {
	All
}

/// <summary>Options for a new room.</summary>
public class RoomOptions {
	public byte maxPlayers;
}

/// <summary>The lobby a room is listed in; there is only the default one.</summary>
public class TypedLobby {
}

/// <summary>The client's peer. The server is in the process: nothing leaves the machine.</summary>
public class NetworkingPeer {
	public string ServerAddress = "localhost";
}

/// <summary>Argument of OnPhotonSerializeView. Nothing is streamed between clients here.</summary>
public class PhotonStream {
}

/// <summary>Argument of OnPhotonSerializeView and RPCs.</summary>
public class PhotonMessageInfo {
}
