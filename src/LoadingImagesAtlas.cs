/*
 * Keeps one scene instance that maps sixteen loading-image enum values to textures.
 * LoadResourcesFromAtlas fills them from the atlas named atlasName by each entry's imageName, and
 * GetTexture reads them by array index.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

public class LoadingImagesAtlas : MonoBehaviour {
    public enum AtlasNames {
		/// <summary>
		/// Values 0 to 15 are array indices, so the inspector array needs at least sixteen entries
		/// in this order.
		/// </summary>
		loadingImage_1  =0,
		loadingImage_2  =1,
		loadingImage_3  =2,
		loadingImage_4  =3,
		loadingImage_5  =4,
		loadingImage_6  =5,
		loadingImage_7  =6,
		loadingImage_8  =7,
		loadingImage_9  =8,
		loadingImage_10  =9,
		loadingImage_11  =10,
		loadingImage_12  =11,
		loadingImage_13  =12,
		loadingImage_14  =13,
		loadingImage_15  =14,
		loadingImage_16  =15,
	}
	public static LoadingImagesAtlas instance;
	//Constants
	public AtlasImages[] atlas;
	public string atlasName = string.Empty;
	
	void Awake(){
		if(instance == null) {
			instance = this.gameObject.GetComponent<LoadingImagesAtlas>();
		}else{
			Destroy(this.gameObject);
		}
	}

	public IEnumerator LoadResourcesFromAtlas() {
		// Sets no status text, unlike the other atlas loaders.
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
		return atlas[(int)(atlasName)].texture;
	}
}
