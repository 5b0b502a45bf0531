/*
 * Keeps one scene instance that maps enum values to textures from a packed atlas. Awake keeps the
 * first instance and destroys the GameObject of any later copy. LoadResourcesFromAtlas must run
 * before GetTexture: it fills each entry's texture by looking up its imageName in the atlas named
 * atlasName. GetTexture indexes the inspector array by the enum's integer value, so the array
 * order must follow the enum.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

public class AdvancedGUIAtlas : MonoBehaviour {
    /// <summary>
    /// Values run from 0 to 67 with no gaps, and each one is the array index of its image. For
    /// example, ci_warrior = 8 reads atlas[8].
    /// </summary>
    public enum AtlasNames {
		loginScreen  =0,
		loginScreenEmpty  =1,
		registerScreen  =2,
		characterImage  =3,
		ci_atroxUnbeatable  =4,
		ci_atrox  =5,
		ci_necromancer  =6,
		ci_necromancerWhite  =7,
		ci_warrior  =8,
		ci_warriorDevastator  =9,
		ci_warriorElite  =10,
		ci_tideonBigHead  =11,
		ci_Tideon  =12,
		ci_Atigger  =13,
		ci_AtiggerLegend  =14,
		atrox_beamBlue  =15,
		atrox_lightningBlue  =16,
		atrox_lightBlue  =17,
		atrox_ulti  =18,
		necro_meteor  =19,
		necro_trap  =20,
		necro_campire  =21,
		necro_ulti  =22,
		tideon_115  =23,
		tideon_117  =24,
		tideon_129  =25,
		tideon_127  =26,
		tigger_needles  =27,
		tigger_fog  =28,
		tigger_link  =29,
		tigger_airBurst  =30,
		warrior_sword  =31,
		warrior_horror  =32,
		warrior_protect  =33,
		warrior_ulti  =34,
		ileria_barbarian  =35,
		ileria_second  =36,
		ileria_third  =37,
		ileria_four  =38,
		ileriaImage_1  =39,
		ileriaImage_2  =40,
		frogo_image1  =41,
		frogo_image2  =42,
		frogoSpell_1  =43,
		frogoSpell_2  =44,
		frogoSpell_3  =45,
		frogoSpell_4  =46,
		torunamentScreen  =47,
		tiranto_spell1  =48,
		tiranto_spell2  =49,
		tiranto_spell3  =50,
		tiranto_spell4  =51,
		monky_spell1  =52,
		monky_spell2  =53,
		monky_spell3  =54,
		monky_spell4  =55,
		tiranto  =56,
		tirantoFire  =57,
		monky  =58,
		monkyGodLight  =59,
		emiteo_spell1  =60,
		emiteo_spell2  =61,
		emiteo_spell3  =62,
		emiteo_spell4  =63,
		emiteo_power  =64,
		emiteo_really  =65,
		emiteo_fighter  =66,
		emiteo_knight  =67,
	}
	public static AdvancedGUIAtlas instance;
	//Constants
	public AtlasImages[] atlas;
	public string atlasName = string.Empty;
	
	void Awake(){
		if(instance == null) {
			instance = this.gameObject.GetComponent<AdvancedGUIAtlas>();
		}else{
			Destroy(this.gameObject);
		}
	}

	public IEnumerator LoadResourcesFromAtlas() {
		// Writes the status text on the UpdaterBD instance before any lookup, so that instance
		// must already exist.
		UpdaterBD.instance.microEstadoActual = "Loading graphics resources...";
		for(int i = 0; i < atlas.Length; i++){
			atlas[i].texture = TPackManager.getAtlas(atlasName).getUnityTexture(atlas[i].imageName);
		}
		// Every lookup runs synchronously before this single yield, so the coroutine finishes one
		// frame after it starts.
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
		// There is no bounds check. An inspector array shorter than the enum value plus one throws
		// IndexOutOfRangeException.
		return atlas[(int)(atlasName)].texture;
	}
}
