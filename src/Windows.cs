using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the menu windows (missions, options, shop, player, arena, dungeon, hero shop). It holds
/// what every window shares: the background, effect line, title, tab and pagination rects, the tab
/// list with the selected tab, the tab sorting and plain colour textures. Each window draws itself
/// from MyOnGUI.
/// </summary>
public class Windows : MonoBehaviour {

	/// <summary>
	/// One tab of a window. idPestania is the value pestaniaSeleccionada takes when the tab is
	/// clicked, and the windows dispatch on it.
	/// </summary>
	[System.Serializable]
	public class Pestanias {
		public string name;
		public int idPestania;
	}

	//========= PESTAÑAS
	public Pestanias[] pestanias = new Pestanias[0];
	[HideInInspector]
	public int pestaniaSeleccionada = 0;

	//========= CABECERA
	public MainGUIAtlas.AtlasNames title = MainGUIAtlas.AtlasNames.titleOptions;

	//========= RECTAS DE LA VENTANA ESTANDAR
	// The defaults are the standard window of the 1280x720 reference screen: the close button of
	// every window sits at (705, 100, 70, 70), in the top right corner of the background.
	[HideInInspector]
	public Rect rectaBakcground = new Rect(305f, 85f, 490f, 550f);
	[HideInInspector]
	public Rect rectaEffectLine = new Rect(305f, 165f, 490f, 8f);
	[HideInInspector]
	public Rect rectaTitle = new Rect(325f, 95f, 300f, 60f);
	[HideInInspector]
	public Rect rectaPestanias = new Rect(325f, 165f, 80f, 40f);
	[HideInInspector]
	public Rect rectaWindow = new Rect(315f, 240f, 480f, 300f);
	[HideInInspector]
	public Rect rectaPagination = new Rect(450f, 570f, 200f, 45f);

	// Texturas de un pixel ya creadas, por color, para no crear una nueva en cada pasada de OnGUI.
	static Dictionary<Color32, Texture2D> texturasColor = new Dictionary<Color32, Texture2D>();

	/// <summary>
	/// Sorts the tabs by idPestania, so the index of each tab in pestanias equals its id. The
	/// windows rely on that when they show or hide a tab by its index (for example the NPC tab 2 of
	/// the missions window).
	/// </summary>
	public void OrdenarPestanias() {
		Pestanias auxiliar;

		for(int i = 1; i < pestanias.Length; i++) {
			for(int e = 0; e < pestanias.Length - 1; e++) {
				if(pestanias[e].idPestania > pestanias[e + 1].idPestania) {
					//intercambio de posiciones!
					auxiliar = pestanias[e];
					pestanias[e] = pestanias[e + 1];
					pestanias[e + 1] = auxiliar;
				}
			}
		}
	}

	/// <summary>
	/// Returns a 1x1 texture of the given colour, used to draw plain lines and separators. The same
	/// colour always returns the same texture.
	/// </summary>
	public Texture2D CTColorPixel(Color32 color) {
		Texture2D textura;
		if(!texturasColor.TryGetValue(color, out textura) || textura == null) {
			textura = new Texture2D(1, 1);
			textura.name = "pixel_" + color.r + "_" + color.g + "_" + color.b + "_" + color.a;
			textura.SetPixel(0, 0, color);
			textura.Apply();
			texturasColor[color] = textura;
		}
		return textura;
	}
}
