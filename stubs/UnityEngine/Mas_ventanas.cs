// Stand-in for the Unity engine: Texture2D pixel writes (SetPixel/Apply), used by the windows to
// make one-colour textures.
namespace UnityEngine {

	public partial class Texture2D : Texture {
		Color[] pixeles;

		public void SetPixel(int x, int y, Color color) {
			if (pixeles == null) pixeles = new Color[width * height];
			if (x >= 0 && y >= 0 && x < width && y < height) pixeles[y * width + x] = color;
		}

		// Unity uploads the pixels to the graphics card here; with no card the pixels are already kept.
		public void Apply() { }
	}
}
