// Stand-in for Photon PUN classic 1.x: the GameObject extension the game calls.
using UnityEngine;

public static class Extensions {
	public static PhotonView GetPhotonView(this GameObject go) {
		return go.GetComponent<PhotonView>();
	}
}
