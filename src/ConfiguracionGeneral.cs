using UnityEngine;

/// <summary>
/// Global GUI configuration. Every window is laid out on a 1280x720 reference screen and drawn
/// through matrix, which scales that reference to the real screen. interfazInGame is the lock that
/// lets only one in-game window be open at a time.
/// </summary>
public class ConfiguracionGeneral : MonoBehaviour {

	public static ConfiguracionGeneral instance;

	//Resolucion de referencia con la que se han maquetado todas las ventanas
	public static float originalWidth = 1280f;
	public static float originalHeight = 720f;

	/// <summary>
	/// Scales the reference screen to the current one. On a 1920x1080 screen the scale is 1.5 on
	/// both axes, so a button at (100, 100) is drawn at (150, 150).
	/// </summary>
	public static Matrix4x4 matrix = CalcularMatriz();

	/// <summary>
	/// True while an in-game window is open. Each window's ActiveMenu refuses to open while it is
	/// set and its CloseMenu clears it.
	/// </summary>
	public static bool interfazInGame = false;

	/// <summary>
	/// 0 for the normal interface, 1 for the big one (option "Option_Interface_Size"). Read again on
	/// every scene load, as changing it reloads the scene.
	/// </summary>
	public static int bigInterface = 0;

	//Estilo sin fondo ni texto, para los botones invisibles que se ponen encima de las texturas
	public GUIStyle estiloEnBlanco = new GUIStyle();

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (instance != this) {
			Destroy(this);
			return;
		}
		matrix = CalcularMatriz();
		bigInterface = PlayerPrefs.GetInt("Option_Interface_Size");
	}

	void Update () {
		// The screen may change size (window resized, device rotated).
		matrix = CalcularMatriz();
	}

	/// <summary>
	/// A new scene starts with no window open, so the lock is released even if the last scene was
	/// left with a window open (for example changing hero from the player window).
	/// </summary>
	void OnLevelWasLoaded () {
		interfazInGame = false;
		bigInterface = PlayerPrefs.GetInt("Option_Interface_Size");
	}

	static Matrix4x4 CalcularMatriz () {
		return Matrix4x4.Scale(new Vector3(Screen.width / originalWidth, Screen.height / originalHeight, 1f));
	}
}
