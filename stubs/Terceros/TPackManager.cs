// Stand-in for the TexturePacker loader (TPackManager): the atlas art is missing, so every image
// asked of an atlas is a blank placeholder texture named after the image.
using System.Collections.Generic;
using UnityEngine;

public static class TPackManager {
	static Dictionary<string, TPAtlas> atlas = new Dictionary<string, TPAtlas>();

	public static TPAtlas getAtlas(string atlasName) {
		TPAtlas encontrado;
		if (!atlas.TryGetValue(atlasName, out encontrado)) {
			encontrado = new TPAtlas(atlasName);
			atlas[atlasName] = encontrado;
		}
		return encontrado;
	}
}

/// <summary>An atlas of the loader; the same image name gives back the same placeholder.</summary>
public class TPAtlas {
	public string name;
	Dictionary<string, Texture2D> imagenes = new Dictionary<string, Texture2D>();

	public TPAtlas(string atlasName) {
		name = atlasName;
	}

	public Texture2D getUnityTexture(string spriteName) {
		Texture2D imagen;
		if (!imagenes.TryGetValue(spriteName, out imagen)) {
			imagen = new Texture2D(64, 64);
			imagen.name = spriteName;
			imagenes[spriteName] = imagen;
		}
		return imagen;
	}
}

namespace TexturePacker_Loader {
	// The game only imports this namespace.
	internal static class EspacioDelCargador { }
}
