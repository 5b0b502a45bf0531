// Stand-in for Photon PUN classic 1.x: the MonoBehaviour base class that knows its PhotonView.
namespace Photon {

	/// <summary>A MonoBehaviour with quick access to the PhotonView of its object.</summary>
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView {
			get { return GetComponent<PhotonView>(); }
		}
	}
}
