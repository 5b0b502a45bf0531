using UnityEngine;

/// <summary>
/// Resources shared by the interface windows, on the "Recursos" child of the GUIController
/// object. numerosInterfaces holds the digit textures 0 to 9 at their own index, and at index 10
/// the texture shown for amounts of three digits.
/// </summary>
public class RecursosInterfaz : MonoBehaviour {

	public Texture2D[] numerosInterfaces;

	void Start() {
		// Sin texturas asignadas se toman las del atlas principal (num0 ... num10, seguidas).
		if((numerosInterfaces == null || numerosInterfaces.Length == 0) && MainGUIAtlas.instance != null) {
			numerosInterfaces = new Texture2D[11];
			for(int i = 0; i < numerosInterfaces.Length; i++) {
				numerosInterfaces[i] = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.num0 + i);
			}
		}
	}
}
