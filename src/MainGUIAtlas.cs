/*
 * Loads the main GUI textures from a packed atlas into a single scene instance, then dresses three
 * GUISkin objects with them. LoadResourcesFromAtlas fills each entry by imageName and updates
 * status text on UpdaterBD before and after. It then calls ConvertSkins and finally LateStart on
 * the NotifyManager object. The skins and the notifier are therefore set up only after this
 * coroutine runs. GetTexture and ConvertSkins both index the array by enum value, and Awake keeps
 * the first instance and destroys the GameObjects of later copies.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

public class MainGUIAtlas : MonoBehaviour {
    /// <summary>
    /// Each value is an index into atlas, so the order of the inspector array must follow this
    /// enum. ConvertSkins reads boxShadow through pn_toggleOnH and notifyBackground by these
    /// names.
    /// </summary>
    public enum AtlasNames {
		WindowStandart_background_0  =0,
		WindowStandart_pestaniaSel  =1,
		WindowStandart_pestaniaNoSel  =2,
		WindowStandart_pagination  =3,
		WindowStandart_effectLine  =4,
		cuadroHaSeleccionda  =5,
		cuadroHaReespawn  =6,
		cuadroHaNoMana  =7,
		cuadroSilenciado  =8,
		cuadroBloqueadoNivel  =9,
		cuadroNoRango  =10,
		num0  =11,
		num1  =12,
		num2  =13,
		num3  =14,
		num4  =15,
		num5  =16,
		num6  =17,
		num7  =18,
		num8  =19,
		num9  =20,
		num10  =21,
		windowFrame  =22,
		titleAlert  =23,
		titleArena  =24,
		titleHeroShop  =25,
		titleMissions  =26,
		titleOptions  =27,
		titleShop  =28,
		titleWorldBoss  =29,
		settingsOn  =30,
		settingsOff  =31,
		moreWindowBackground  =32,
		buttonAction_0  =33,
		buttonAction_1  =34,
		iconMission_Enemy  =35,
		iconMission_Normal  =36,
		iconMission_FindPlace  =37,
		iconMission_TalkWithNPC  =38,
		iconMission_Arena  =39,
		iconMission_Dungeon  =40,
		yellowButton  =41,
		blueButton  =42,
		redButton  =43,
		backgroundItem  =44,
		coinIcon  =45,
		expIcon  =46,
		moneyBox  =47,
		boostBox  =48,
		itemCeldas  =49,
		armoryBackground  =50,
		backgroundUser  =51,
		buttonAction_2  =52,
		mi_emptyBars  =53,
		mi_statsBackground  =54,
		mi_statsBarLive  =55,
		mi_StatsBarEnergy  =56,
		mi_StatsBarMana  =57,
		mi_FondoHabilidades  =58,
		mi_MarcoHabilidades  =59,
		mi_MarcoMapa  =60,
		mi_Options  =61,
		mi_fondoEfectos  =62,
		mi_miniMarco  =63,
		mi_barraObjetivo  =64,
		mi_barraObjetivoFront  =65,
		mi_barraObjetivoBar  =66,
		mi_miniMarcoEnemigo  =67,
		mi_fondoEfectoEnemigo  =68,
		mi_StatsBarFury  =69,
		mi_StatsBarShield  =70,
		mi_beta  =71,
		miniMapaNotavaiable  =72,
		heroShop  =73,
		barraObjetivoFront2  =74,
		matchShow  =75,
		heroIcon  =76,
		redButton2  =77,
		blueButton2  =78,
		iconMission_fast  =79,
		iconMission_coins  =80,
		iconMission_exp  =81,
		iconMission_heroCoins  =82,
		iconMission_items  =83,
		offersIcon  =84,
		boxShadow  =85,
		backToggle  =86,
		frontToggle  =87,
		barBackground  =88,
		barProgress  =89,
		boxBright  =90,
		boxOrange  =91,
		boxOrangeRed  =92,
		boxText  =93,
		boxTextHover  =94,
		roundedBox  =95,
		pn_toggle  =96,
		pn_toggleH  =97,
		pn_toggleOn  =98,
		pn_toggleOnH  =99,
		heroCoins400  =100,
		heroCoins880  =101,
		heroCoins1960  =102,
		heroCoins4040  =103,
		heroCoins7300  =104,
		heroCoins10600  =105,
		notifyBackground  =106,
		errorTick  =107,
		checkTick  =108,
		miniMapa_Ciudadela  =109,
		exitDungeon  =110,
		mi_barraObjetivoBarAliado  =111,
		mi_StatsBarShieldEnemyAliado  =112,
		mi_StatsBarShieldEnemy  =113,
		starTick  =114,
		dungeonStarted  =115,
	}
	public static MainGUIAtlas instance;
	//Constants
	public GUISkin skinToConvert;
	public GUISkin skinPhotonToConvert;
	public GUISkin TTNotify;
	public Texture2D cursorImage;

	public AtlasImages[] atlas;
	/// <summary>
	/// Name passed to TPackManager.getAtlas on every lookup.
	/// </summary>
	public string atlasName = string.Empty;

	void Awake(){
		if(instance == null) {
			instance = this.gameObject.GetComponent<MainGUIAtlas>();
		}else{
			Destroy(this.gameObject);
		}
	}

	public IEnumerator LoadResourcesFromAtlas() {
		UpdaterBD.instance.microEstadoActual = "Loading graphics resources...";
		// getAtlas is called once per entry with the same name.
		for(int i = 0; i < atlas.Length; i++){
			atlas[i].texture = TPackManager.getAtlas(atlasName).getUnityTexture(atlas[i].imageName);
		}
		UpdaterBD.instance.microEstadoActual = "Generating graphics models...";
		// Must come after the loop, because it copies the textures just loaded.
		ConvertSkins();

		// Needs a scene object named NotifyManager that carries TTN.NotifyManager. LateStart runs
		// after TTNotify has its background.
		GameObject.Find("NotifyManager").GetComponent<TTN.NotifyManager>().LateStart();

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
		// For example, GetTexture(AtlasNames.coinIcon) reads atlas[45].
		return atlas[(int)(atlasName)].texture;
	}

	/// <summary>
	/// Copies atlas textures into the background of each state of the main, Photon and notification
	/// skins. States not set here keep whatever the skin already had.
	/// </summary>
	void ConvertSkins(){

		//Asignamos los valores del Skin configurado en el menú Principal y satursamos la estetica general del juego a través del SKIN define
		skinToConvert.box.normal.background = atlas[(int)AtlasNames.boxShadow].texture;
		skinToConvert.button.normal.background = atlas[(int)AtlasNames.boxShadow].texture; 

		// Toggles show backToggle while off at rest or hovered, and frontToggle when pressed or
		// on.
		skinToConvert.toggle.normal.background = atlas[(int)AtlasNames.backToggle].texture; 
		skinToConvert.toggle.hover.background = atlas[(int)AtlasNames.backToggle].texture; 
		skinToConvert.toggle.active.background = atlas[(int)AtlasNames.frontToggle].texture;
		skinToConvert.toggle.onNormal.background = atlas[(int)AtlasNames.frontToggle].texture;
		skinToConvert.toggle.onHover.background = atlas[(int)AtlasNames.frontToggle].texture; 
		skinToConvert.toggle.onActive.background = atlas[(int)AtlasNames.frontToggle].texture;

		// The slider track uses barBackground and its thumb uses barProgress in every state set.
		skinToConvert.horizontalSlider.normal.background = atlas[(int)AtlasNames.barBackground].texture;
		skinToConvert.horizontalSliderThumb.normal.background = atlas[(int)AtlasNames.barProgress].texture;
		skinToConvert.horizontalSliderThumb.hover.background = atlas[(int)AtlasNames.barProgress].texture;
		skinToConvert.horizontalSliderThumb.active.background = atlas[(int)AtlasNames.barProgress].texture;
		skinToConvert.horizontalSliderThumb.focused.background = atlas[(int)AtlasNames.barProgress].texture;

		// The main skin must contain a custom style named effectCampeonWindow.
		skinToConvert.GetStyle("effectCampeonWindow").normal.background = atlas[(int)AtlasNames.boxShadow].texture;
		

		//Asignamos los valores del Skin configurado en el menú Principal y satursamos la estetica general del juego a través del SKIN define

		//Parte del loginSkin, estilo que utilizaremos en LoginPhoton, RegisterMenu y CreateHero
		skinPhotonToConvert.button.normal.background = atlas[(int)AtlasNames.boxBright].texture;
		// Photon buttons use boxBright at rest, boxOrange on hover and while on, and boxOrangeRed
		// while pressed.
		skinPhotonToConvert.button.hover.background = atlas[(int)AtlasNames.boxOrange].texture;
		skinPhotonToConvert.button.active.background = atlas[(int)AtlasNames.boxOrangeRed].texture;
		skinPhotonToConvert.button.onNormal.background = atlas[(int)AtlasNames.boxOrange].texture;
		skinPhotonToConvert.button.onHover.background = atlas[(int)AtlasNames.boxOrange].texture;
		skinPhotonToConvert.button.onActive.background = atlas[(int)AtlasNames.boxOrangeRed].texture;

		// Photon toggles switch between pn_toggle and pn_toggleOn for off and on, each with its H
		// variant on hover.
		skinPhotonToConvert.toggle.normal.background = atlas[(int)AtlasNames.pn_toggle].texture;
		skinPhotonToConvert.toggle.hover.background = atlas[(int)AtlasNames.pn_toggleH].texture;
		skinPhotonToConvert.toggle.active.background = atlas[(int)AtlasNames.pn_toggle].texture;
		skinPhotonToConvert.toggle.onNormal.background = atlas[(int)AtlasNames.pn_toggleOn].texture;
		skinPhotonToConvert.toggle.onHover.background = atlas[(int)AtlasNames.pn_toggleOnH].texture;
		skinPhotonToConvert.toggle.onActive.background = atlas[(int)AtlasNames.pn_toggleOn].texture;

		// Text fields and text areas use boxText at rest and boxTextHover on hover. The window
		// uses roundedBox.
		skinPhotonToConvert.textField.normal.background = atlas[(int)AtlasNames.boxText].texture;
		skinPhotonToConvert.textField.hover.background = atlas[(int)AtlasNames.boxTextHover].texture;
		skinPhotonToConvert.textArea.normal.background = atlas[(int)AtlasNames.boxText].texture;
		skinPhotonToConvert.textArea.hover.background = atlas[(int)AtlasNames.boxTextHover].texture;
		skinPhotonToConvert.window.normal.background = atlas[(int)AtlasNames.roundedBox].texture;

		// Sliders and scrollbars below all follow one scheme. Tracks use boxText and boxTextHover,
		// and thumbs use the button textures: boxBright, boxOrange and boxOrangeRed.
		skinPhotonToConvert.horizontalSlider.normal.background = atlas[(int)AtlasNames.boxText].texture;
		skinPhotonToConvert.horizontalSlider.hover.background = atlas[(int)AtlasNames.boxTextHover].texture;
		skinPhotonToConvert.horizontalSliderThumb.normal.background = atlas[(int)AtlasNames.boxBright].texture;
		skinPhotonToConvert.horizontalSliderThumb.hover.background = atlas[(int)AtlasNames.boxOrange].texture;
		skinPhotonToConvert.horizontalSliderThumb.active.background = atlas[(int)AtlasNames.boxOrangeRed].texture;

		skinPhotonToConvert.verticalSlider.normal.background = atlas[(int)AtlasNames.boxText].texture;
		skinPhotonToConvert.verticalSlider.hover.background = atlas[(int)AtlasNames.boxTextHover].texture;
		skinPhotonToConvert.verticalSliderThumb.normal.background = atlas[(int)AtlasNames.boxBright].texture;
		skinPhotonToConvert.verticalSliderThumb.hover.background = atlas[(int)AtlasNames.boxOrange].texture;
		skinPhotonToConvert.verticalSliderThumb.active.background = atlas[(int)AtlasNames.boxOrangeRed].texture;

		skinPhotonToConvert.horizontalScrollbar.normal.background = atlas[(int)AtlasNames.boxText].texture;
		skinPhotonToConvert.horizontalScrollbar.hover.background = atlas[(int)AtlasNames.boxTextHover].texture;
		skinPhotonToConvert.horizontalScrollbarThumb.normal.background = atlas[(int)AtlasNames.boxBright].texture;
		skinPhotonToConvert.horizontalScrollbarThumb.hover.background = atlas[(int)AtlasNames.boxOrange].texture;
		skinPhotonToConvert.horizontalScrollbarThumb.active.background = atlas[(int)AtlasNames.boxOrangeRed].texture;

		skinPhotonToConvert.verticalScrollbar.normal.background = atlas[(int)AtlasNames.boxText].texture;
		skinPhotonToConvert.verticalScrollbar.hover.background = atlas[(int)AtlasNames.boxTextHover].texture;
		skinPhotonToConvert.verticalScrollbarThumb.normal.background = atlas[(int)AtlasNames.boxBright].texture;
		skinPhotonToConvert.verticalScrollbarThumb.hover.background = atlas[(int)AtlasNames.boxOrange].texture;
		skinPhotonToConvert.verticalScrollbarThumb.active.background = atlas[(int)AtlasNames.boxOrangeRed].texture;


		// The notification skin gets only a box background.
		TTNotify.box.normal.background = atlas[(int)AtlasNames.notifyBackground].texture;
	}
	
}
