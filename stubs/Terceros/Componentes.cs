// Stand-ins for the camera and scene assets the options window drives: RPG_Camera (orbit camera),
// SSAOPro (ambient occlusion effect) and SWS navMove (waypoint walker). Nothing is rendered or
// moved by a path here; they hold the values and state the game sets and reads.
using UnityEngine;

public class RPG_Camera : MonoBehaviour {
	public float distance = 10f;
	public float desiredDistance = 10f;
	public float distanceMin = 2f;
	public float distanceMax = 20f;
	public float mouseX = 0f;
	public float mouseY = 20f;
	public float mouseYMin = -10f;
	public float mouseYMax = 80f;
	public bool rotateFollow = true;
	public bool mouseControl = true;
}

public class SSAOPro : MonoBehaviour {
}

namespace SWS {
	public class navMove : MonoBehaviour {
		/// <summary>Whether the walker is on its route.</summary>
		public bool enMovimiento;
		Vector3 posicionInicial;

		void Awake() {
			posicionInicial = transform.position;
		}

		public void StartMove() {
			enMovimiento = true;
		}

		/// <summary>Stops the walker and puts it back where it started.</summary>
		public void ResetToStart() {
			enMovimiento = false;
			transform.position = posicionInicial;
		}
	}
}
