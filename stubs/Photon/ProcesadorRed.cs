// Stand-in for Photon PUN classic 1.x: a hidden object, kept across scene loads, whose Update
// gives the in-process server's answers (connect, join, leave, ...) one frame after the request.
namespace Photon {

	internal class ProcesadorRed : UnityEngine.MonoBehaviour {
		void Update() {
			PhotonNetwork.ProcesarPendientes(this);
		}
	}
}
