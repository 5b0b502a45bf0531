using UnityEngine;

/// <summary>
/// Map window of the current zone, opened from the map frame of the HUD (MainInterface) and drawn
/// from GUIController. Like the other in-game windows it holds ConfiguracionGeneral.interfazInGame
/// while open.
/// </summary>
public class MiniMapaWindow : MonoBehaviour {

	bool activeMenu = false;

	//Mapa de la zona actual
	public MainGUIAtlas.AtlasNames mapa = MainGUIAtlas.AtlasNames.miniMapa_Ciudadela;

	[HideInInspector]
	public Rect rectaBakcground = new Rect(305f, 85f, 490f, 550f);
	[HideInInspector]
	public Rect rectaMapa = new Rect(325f, 175f, 450f, 440f);

	public void MyOnGUI() {
		if(activeMenu) {
			GUI.DrawTexture(rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_background_0));
			GUI.DrawTexture(rectaMapa, MainGUIAtlas.instance.GetTexture(mapa));

			//cerrar el menu...
			if(GUI.Button(new Rect(705f, 100f, 70f, 70f), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) || Input.GetKeyDown(KeyCode.Escape)) {
				CloseMenu();
			}
		}
	}

	/// <summary>
	/// Opens the map only when no other in-game window holds the shared flag. Returns false and
	/// changes nothing otherwise.
	/// </summary>
	public bool ActiveMenu() {
		if(ConfiguracionGeneral.interfazInGame == false) {
			SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
			activeMenu = true;
			ConfiguracionGeneral.interfazInGame = true;
			return true;
		}
		return false;
	}

	public void CloseMenu() {
		SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
		activeMenu = false;
		ConfiguracionGeneral.interfazInGame = false;
	}
}
