using UnityEngine;

/// <summary>
/// Settings of the current scene. Options reads the camera height cap for each quality level from
/// here: LQ for levels 0 and 1, HQ for 2 to 4 and HD for 5 and above.
/// </summary>
public class SceneController : MonoBehaviour {

	public static SceneController instance;

	//Altura máxima de la cámara según la calidad
	public float alturaMaxOptionsLQ = 25f;
	public float alturaMaxOptionsHQ = 35f;
	public float alturaMaxOptionsHD = 50f;

	void Awake() {
		instance = this;
	}
}
