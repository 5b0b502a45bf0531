/*
 * Keeps one scene instance that maps arena enum values, 0 to 7, to textures.
 * LoadResourcesFromAtlas fills the textures by imageName from the atlas named atlasName, and
 * GetTexture reads them by array index.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

public class ArenaImagesAtlas : MonoBehaviour {
    public enum AtlasNames {
		MysticEagle  =0,
		Artic  =1,
		DeadRuin  =2,
		FireCave  =3,
		Forest  =4,
		Lagoon  =5,
		Wasteland  =6,
		Dungeon_MoltenCore  =7,
	}
	public static ArenaImagesAtlas instance;
	//Constants
	public AtlasImages[] atlas;
	public string atlasName = string.Empty;
	
	void Awake(){
		if(instance == null) {
			instance = this.gameObject.GetComponent<ArenaImagesAtlas>();
		}else{
			Destroy(this.gameObject);
		}
	}

	public IEnumerator LoadResourcesFromAtlas() {
		for(int i = 0; i < atlas.Length; i++){
			atlas[i].texture = TPackManager.getAtlas(atlasName).getUnityTexture(atlas[i].imageName);
		}
		yield return null;
	}

	[System.Serializable]
	public class AtlasImages {
		public string imageName;
		[HideInInspector]
		public Texture2D texture;
	}

	public Texture2D GetTexture(AtlasNames atlasName)
	{
		// The enum value is the array index; for example, Lagoon reads atlas[5].
		return atlas[(int)(atlasName)].texture;
	}
}
