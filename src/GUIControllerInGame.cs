/*
 * Draws loot notifications each GUI pass with the shared matrix and general skin. It also exposes
 * that skin statically for LoadingScreen, and recomputes mostrarInterfazBD at start and after
 * every scene load.
 */
using UnityEngine;

public class GUIControllerInGame : MonoBehaviour {

	public GUISkin skinNetwork;
	public GUISkin skinGeneral;
	public static GUISkin skinGeneralStatic;
    
	bool mostrarInterfazBD = false;

	// Use this for initialization
	void Start () {
		ComprobarMostratInterfaz();
		skinGeneralStatic = skinGeneral;
	}

    void OnGUI() {
		useGUILayout = false;
		GUI.matrix = ConfiguracionGeneral.matrix;

        useGUILayout = false;
        GUI.skin = skinGeneral;
		LootNotify.instance.MyOnGUI();
		
	}

	void OnLevelWasLoaded() {
		ComprobarMostratInterfaz();
	}

	void ComprobarMostratInterfaz() {
		// The flag is true only when the scene name contains none of the four markers; "PVP_Arena"
		// gives false.
		if(!Application.loadedLevelName.Contains("WORLD") && !Application.loadedLevelName.Contains("PVP") && !Application.loadedLevelName.Contains("PVE") && !Application.loadedLevelName.Contains("ONLINE")) {
            mostrarInterfazBD = true;
        } else {
            mostrarInterfazBD = false;
        }
	}
}
