/*
 * Draws a tabbed options window with Unity's immediate-mode GUI and persists its settings in
 * PlayerPrefs. The tabs cover camera, quality, sound and gameplay, and each control writes
 * straight into the camera, sound, player or interface component it governs. Start first finds
 * those components through the scene hierarchy and only then loads the stored options or, on the
 * first run, writes defaults and loads them, because both steps write into those components.
 * ActiveMenu opens the window, MyOnGUI draws it while open, and CloseMenu saves and releases it.
 * QualityLevelOption ties the quality level to world detail, camera range and NPC movement, and
 * the HD interface toggle asks for confirmation and then reloads the scene.
 */
using UnityEngine;
using SWS;

/// <summary>
/// The layout rects (rectaWindow, rectaPestanias, rectaTitle and others), the pestanias tab list,
/// pestaniaSeleccionada and title are not declared here and come from the Windows base class.
/// </summary>
public class Options : Windows {

	//Ventana
	private bool activeMenu = false;
	
	//Options
	public static int qualityLevel = 0; //Variable para conocer la calidad del juego en cualquier parte de la escena
	
	/// <summary>
	/// Static so other code can read it without a reference to this window; it is set on the
	/// gameplay tab and stored under Option_GamePlay_LFWWalk.
	/// </summary>
	public static bool loseFocusWhenWalk = false;
	/// <summary>
	/// Live value of the HD interface toggle, saved under Option_Interface_Size.
	/// </summary>
	public static bool bigWindowInterface = false;
	/// <summary>
	/// Holds the value loaded at startup; whenever bigWindowInterface differs from it, the camera
	/// tab raises the restart prompt.
	/// </summary>
	public static bool bigWindowInterfaceTemp = false;
	
	//Notificaciones
	[HideInInspector]
	public NotifyWindow notifyWindow;
	
	//References
	private GameObject mainCamera;
	/// <summary>
	/// This and the following references are filled in Start; the world objects further down may
	/// stay null in scenes that lack them.
	/// </summary>
	private RPG_Camera rpg_camera;
	private EffectsCamera effectsCamera;
	private BasicAtack basicAtack;
	private MainInterface mainInterface;
	private VoiceControl voiceControl;
	private GameObject waipointManager;
	private GameObject particulasMundo;
	private GameObject animacionPajaros1;
	private GameObject animacionPajaros2;

	/// <summary>
	/// References must be resolved before LoadOptions or StartOptions run, since both write into
	/// these components.
	/// </summary>
	void Start(){
		mainCamera = GameObject.Find("Camera");
		rpg_camera = mainCamera.GetComponent<RPG_Camera>();
		effectsCamera = mainCamera.transform.FindChild("EffectsCamera").gameObject.GetComponent<EffectsCamera>();
		// The grandparent's CharInvo exposes the main player, and BasicAtack is read from that
		// player.
		basicAtack = transform.parent.transform.parent.GetComponent<CharInvo>().mainPlayer.GetComponent<BasicAtack>();
		mainInterface = transform.parent.GetComponent<MainInterface>();
		voiceControl = transform.parent.transform.parent.FindChild("SoundManager").FindChild("VoiceControl").GetComponent<VoiceControl>();
		notifyWindow = transform.parent.GetComponent<NotifyWindow>();
		GetComponentsFromWorld();
		OrdenarPestanias();
		// bigWindowInterface is set from the stored size here, and LoadOptions sets it again along
		// with the Temp copy.
		if(PlayerPrefs.GetInt("Option_Interface_Size") == 1){
			bigWindowInterface = true;
		}else{
			bigWindowInterface = false;
		}
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run takes StartOptions, which
		// stores defaults and sets this flag to 1.
		if(PlayerPrefs.GetInt("OpcionesIniciadas") == 1){
			LoadOptions();
		}else{
			StartOptions();
		}
	}
	
	//GUI CONTROL
	public void MyOnGUI(){
      // Draws nothing while a notification is showing, so the restart prompt replaces this window
      // rather than sitting on top of it.
      if(activeMenu && ! notifyWindow.activeMenu){
			GUI.DrawTexture(rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_background_0));
			GUI.DrawTexture(rectaEffectLine, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_effectLine));
			GUI.DrawTexture(rectaTitle, MainGUIAtlas.instance.GetTexture(title));
			
			VentanaPestanias();
			
			// Tab ids 0 to 3 choose a panel; any other id draws only the frame and tabs.
			if(pestaniaSeleccionada == 0){
				VentanaOpcCamara();
			}else if(pestaniaSeleccionada == 1){
				VentanaOpcQuality();
			}else if(pestaniaSeleccionada == 2){
				VentanaOpcSound();
			}else if(pestaniaSeleccionada == 3){
				VentanaGamePlay();
			}
			
			// Either the close button or Escape saves the options, through CloseMenu.
			if(GUI.Button(new Rect(705f, 100f, 70f, 70f), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) || Input.GetKeyDown(KeyCode.Escape)){
				CloseMenu();
			}
		}
	}
	//Camara
	private void VentanaOpcCamara(){
		GUI.Label(new Rect(rectaWindow.x + 75f, rectaWindow.y + 11, 150, 50), "Follow Char.", "tituloOpcion");
		rpg_camera.rotateFollow = GUI.Toggle(new Rect(rectaWindow.x + 30, rectaWindow.y + 8, 35, 35), rpg_camera.rotateFollow, string.Empty);

      // In scenes whose name contains PVP or PVE the HD toggle is drawn disabled, so it can't
      // change there; GUI.enabled is restored right after.
      if (Application.loadedLevelName.Contains("PVP") || Application.loadedLevelName.Contains("PVE"))
      {
         GUI.enabled = false;
      }
		GUI.Label(new Rect(rectaWindow.x + 315f, rectaWindow.y + 11, 150, 50), "HD Interface", "tituloOpcion");
		bigWindowInterface = GUI.Toggle(new Rect(rectaWindow.x + 270, rectaWindow.y + 8, 35, 35), bigWindowInterface, string.Empty);
      GUI.enabled = true;
		
		//Cambio GUI
		if(bigWindowInterfaceTemp != bigWindowInterface){
			CambioInterfaz();
		}
		
		GUI.Label(new Rect(rectaWindow.x + 30f, rectaWindow.y + 61, 150, 50), "Distance", "tituloOpcion");
		// The slider's upper bound is distanceMax, which QualityLevelOption sets by quality level,
		// so lower levels give a shorter range.
		rpg_camera.desiredDistance = GUI.HorizontalSlider(new Rect(rectaWindow.x + 125, rectaWindow.y + 63, 236, 49), rpg_camera.desiredDistance, rpg_camera.distanceMin, rpg_camera.distanceMax);

		GUI.Label(new Rect(rectaWindow.x + 30, rectaWindow.y + 111, 150, 50), "Height", "tituloOpcion");
		rpg_camera.mouseY = GUI.HorizontalSlider(new Rect(rectaWindow.x + 125, rectaWindow.y + 113, 236, 49), rpg_camera.mouseY, rpg_camera.mouseYMin, rpg_camera.mouseYMax);
		
		// The rotation slider is greyed out while rotateFollow is on.
		if(rpg_camera.rotateFollow == true){
			GUI.enabled = false;
		}
		GUI.Label(new Rect(rectaWindow.x + 30, rectaWindow.y + 161, 150, 50), "Rotation", "tituloOpcion");
		rpg_camera.mouseX = GUI.HorizontalSlider(new Rect(rectaWindow.x + 125, rectaWindow.y + 163, 236, 49), rpg_camera.mouseX, 0, 360);
		GUI.enabled = true;
		
		GUI.Label(new Rect(rectaWindow.x + 75f, rectaWindow.y + 211, 150, 50), "Effects", "tituloOpcion");
		// Draws an on or off texture, then puts a transparent button on the same rect that flips
		// the flag.
		if(effectsCamera.efectosDisponibles == true){
			GUI.DrawTexture(new Rect(rectaWindow.x + 155, rectaWindow.y + 211, 90, 29), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.settingsOn));
		}else{
			GUI.DrawTexture(new Rect(rectaWindow.x + 155, rectaWindow.y + 211, 90, 29), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.settingsOff));
		}
		if(GUI.Button(new Rect(rectaWindow.x + 155, rectaWindow.y + 211, 90, 29), "", ConfiguracionGeneral.instance.estiloEnBlanco)){
			effectsCamera.efectosDisponibles = !effectsCamera.efectosDisponibles;
		}
		GUI.Label(new Rect(rectaWindow.x + 275f, rectaWindow.y + 211, 150, 50), "SSAO", "tituloOpcion");
		// The SSAOPro component is fetched again on each use, and its enabled state is the stored
		// setting itself.
		if(mainCamera.GetComponent<SSAOPro>().enabled == true){
			GUI.DrawTexture(new Rect(rectaWindow.x + 355, rectaWindow.y + 211, 90, 29), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.settingsOn));
		}else{
			GUI.DrawTexture(new Rect(rectaWindow.x + 355, rectaWindow.y + 211, 90, 29), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.settingsOff));
		}
		if(GUI.Button(new Rect(rectaWindow.x + 355, rectaWindow.y + 211, 90, 29), "", ConfiguracionGeneral.instance.estiloEnBlanco)){
			mainCamera.GetComponent<SSAOPro>().enabled = !mainCamera.GetComponent<SSAOPro>().enabled;
		}
	}
	
	//Quality
	private void VentanaOpcQuality(){
		
		// Buttons map to quality levels 0, 1, 2, 4 and 5; level 3 has no button. The label of the
		// active level uses the "tituloOpcionSel" style.
		if(QualitySettings.GetQualityLevel() == 0){
			GUI.Label(new Rect(rectaWindow.x + 45f, rectaWindow.y + 16f, 150, 50), "Fatest", "tituloOpcionSel");
		}else{
			GUI.Label(new Rect(rectaWindow.x + 45f, rectaWindow.y + 16f, 150, 50), "Fatest", "tituloOpcion");
		}
		if(GUI.Button(new Rect(rectaWindow.x + 45, rectaWindow.y + 16, 65, 50), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
			QualityLevelOption(0);
		}
		
		if(QualitySettings.GetQualityLevel() == 1){
			GUI.Label(new Rect(rectaWindow.x + 125, rectaWindow.y + 16, 150, 50), "Fast", "tituloOpcionSel");
		}else{
			GUI.Label(new Rect(rectaWindow.x + 125, rectaWindow.y + 16, 150, 50), "Fast", "tituloOpcion");
		}
		if(GUI.Button(new Rect(rectaWindow.x + 125, rectaWindow.y + 16, 50, 50), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
			QualityLevelOption(1);
		}
		
		if(QualitySettings.GetQualityLevel() == 2){
			GUI.Label(new Rect(rectaWindow.x + 185, rectaWindow.y + 16, 150, 50), "Simple", "tituloOpcionSel");
		}else{
			GUI.Label(new Rect(rectaWindow.x + 185, rectaWindow.y + 16, 150, 50), "Simple", "tituloOpcion");
		}
		if(GUI.Button(new Rect(rectaWindow.x + 185, rectaWindow.y + 16, 65, 50), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
			QualityLevelOption(2);
		}
		
		
		if(QualitySettings.GetQualityLevel() == 4){
			GUI.Label(new Rect(rectaWindow.x + 265, rectaWindow.y + 16, 150, 50), "Beautiful", "tituloOpcionSel");
		}else{
			GUI.Label(new Rect(rectaWindow.x + 265, rectaWindow.y + 16, 150, 50), "Beautiful", "tituloOpcion");
		}
		if(GUI.Button(new Rect(rectaWindow.x + 265, rectaWindow.y + 16, 95, 50), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
				QualityLevelOption(4);
		}
		
		if(QualitySettings.GetQualityLevel() == 5){
			GUI.Label(new Rect(rectaWindow.x + 375, rectaWindow.y + 16, 150, 50), "Fantastic", "tituloOpcionSel");
		}else{
			GUI.Label(new Rect(rectaWindow.x + 375, rectaWindow.y + 16, 85, 50), "Fantastic", "tituloOpcion");
		}
		if(GUI.Button(new Rect(rectaWindow.x + 375, rectaWindow.y + 16, 95, 50), string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
				QualityLevelOption(5);
		}
		
		// Draws a one-colour separator strip below the level buttons.
		GUI.DrawTexture(new Rect(rectaWindow.x + 45, rectaWindow.y + 46, 420, 2), CTColorPixel(new Color32(200, 200, 200, 255)));
		
		// Everything below is read-only: it is drawn disabled at half alpha and shows the current
		// QualitySettings values. Colour and enabled state are restored at the end.
		GUI.enabled = false;
		GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
		
		GUI.Label(new Rect(rectaWindow.x + 45f, rectaWindow.y + 55, 150, 50), "P.L Count: " + QualitySettings.pixelLightCount, "tituloOpcion");
		GUI.Label(new Rect(rectaWindow.x + 230f, rectaWindow.y + 55, 150, 50), "Anti Alising: ", "tituloOpcion");
		if(QualitySettings.antiAliasing == 0){
			GUI.DrawTexture(new Rect(rectaWindow.x + 375, rectaWindow.y + 55, 90, 29), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.settingsOff));
		}else{
			GUI.DrawTexture(new Rect(rectaWindow.x + 375, rectaWindow.y + 55, 90, 29), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.settingsOn));
		}
		
		
		
		GUI.Label(new Rect(rectaWindow.x + 45f, rectaWindow.y + 105, 150, 50), "Shadow Dist.: " + QualitySettings.shadowDistance, "tituloOpcion");
		GUI.Label(new Rect(rectaWindow.x + 230f, rectaWindow.y + 105, 150, 50), "Shadow Casc.: " + QualitySettings.shadowCascades, "tituloOpcion");
		
		GUI.Label(new Rect(rectaWindow.x + 45f, rectaWindow.y + 155, 150, 50), "Quality Lvl: " + QualitySettings.GetQualityLevel(), "tituloOpcion");
		GUI.Label(new Rect(rectaWindow.x + 230f, rectaWindow.y + 155, 150, 50), "Max Frames: " + QualitySettings.maxQueuedFrames, "tituloOpcion");
		
		GUI.Label(new Rect(rectaWindow.x + 45f, rectaWindow.y + 205, 150, 50), "Blend W.: " + QualitySettings.blendWeights, "tituloOpcion");
		GUI.Label(new Rect(rectaWindow.x + 270, rectaWindow.y + 205, 150, 50), "Ultra HD: ", "tituloOpcion");
		// Ultra HD shows as on for any level of 5 or above.
		if(QualitySettings.GetQualityLevel() >= 5){
			GUI.DrawTexture(new Rect(rectaWindow.x + 375, rectaWindow.y + 205, 90, 29), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.settingsOn));
		}else{
			GUI.DrawTexture(new Rect(rectaWindow.x + 375, rectaWindow.y + 205, 90, 29), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.settingsOff));
		}
		
		GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1f);
		GUI.enabled = true;
	}
	
	//Sound
	private void VentanaOpcSound(){
		
		GUI.Label(new Rect(rectaWindow.x + 75f, rectaWindow.y + 11, 150, 50), "Mute Sound", "tituloOpcion");
		// The toggle gets the current mute state and its result goes back to SoundManager.Mute on
		// each GUI pass.
		SoundManager.Mute(GUI.Toggle(new Rect(rectaWindow.x + 30, rectaWindow.y + 8, 35, 35), SoundManager.IsMuted(), string.Empty));
		
		// While muted, both volume sliders and the voices toggle are disabled and faded; they are
		// reset at the end of the method.
		if(SoundManager.IsMuted()){
			GUI.enabled = false;
			GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
		}
		
		GUI.Label(new Rect(rectaWindow.x + 65f, rectaWindow.y + 61, 150, 50), "Sound Volume", "tituloOpcion");
		SoundManager.SetVolumeMusic(GUI.HorizontalSlider(new Rect(rectaWindow.x + 205, rectaWindow.y + 63, 236, 49), SoundManager.GetVolumeMusic(), 0, 1));
		
		GUI.Label(new Rect(rectaWindow.x + 65f, rectaWindow.y + 111, 150, 50), "S.FX Volume", "tituloOpcion");
		SoundManager.SetVolumeSFX(GUI.HorizontalSlider(new Rect(rectaWindow.x + 205, rectaWindow.y + 113, 236, 49), SoundManager.GetVolumeSFX(), 0, 1));
		
		GUI.Label(new Rect(rectaWindow.x + 75f, rectaWindow.y + 161, 150, 50), "Enable Voices", "tituloOpcion");
		voiceControl.enableVoices = GUI.Toggle(new Rect(rectaWindow.x + 30, rectaWindow.y + 163, 35, 35), voiceControl.enableVoices, string.Empty);
		
		GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1f);
		GUI.enabled = true;
	}
	
	//Notificaciones
	private void CambioInterfaz(){
		// The callbacks are named by string and called on this gameObject, so the names must match
		// CambioInterfazCorrecto and CambioInterfazDenegado exactly.
		notifyWindow.GenerarNotificacion("This option requires restarting the scene, Reboot now?", gameObject, "CambioInterfazCorrecto", "CambioInterfazDenegado", NotifyWindow.WindowType.confirmAlert);
	}
	/// <summary>
	/// Saves first so that the new interface size is in PlayerPrefs when the reloaded scene's Start
	/// reads it, and leaves the Photon session before reloading the same level.
	/// </summary>
	public void CambioInterfazCorrecto(){
		SaveOptions();
		if(PhotonNetwork.connected){
			PhotonNetwork.Disconnect();
		}
		LoadingScreen.LoadLevel(Application.loadedLevelName);
	}
	/// <summary>
	/// Restores the toggle to the loaded value, which also ends the mismatch that raised the
	/// prompt.
	/// </summary>
	public void CambioInterfazDenegado(){
		bigWindowInterface = bigWindowInterfaceTemp;
	}
	
	//GamePlay
	private void VentanaGamePlay(){
		GUI.Label(new Rect(rectaWindow.x + 75f, rectaWindow.y + 11, 150, 50), "Double Touch to Walk & Attack", "tituloOpcion");
		// Gameplay toggles write straight into their components; they are only stored when
		// SaveOptions runs.
		basicAtack.doubleTouchToWalk = GUI.Toggle(new Rect(rectaWindow.x + 30, rectaWindow.y + 8, 35, 35), basicAtack.doubleTouchToWalk, string.Empty);
		
		GUI.Label(new Rect(rectaWindow.x + 75f, rectaWindow.y + 61, 150, 50), "Double Touch to Use Items", "tituloOpcion");
		mainInterface.doubleTouchToItems = GUI.Toggle(new Rect(rectaWindow.x + 30, rectaWindow.y + 63, 35, 35), mainInterface.doubleTouchToItems, string.Empty);
		
		GUI.Label(new Rect(rectaWindow.x + 75f, rectaWindow.y + 111, 150, 50), "Lose Focus when touch/mouse walk", "tituloOpcion");
		loseFocusWhenWalk = GUI.Toggle(new Rect(rectaWindow.x + 30, rectaWindow.y + 113, 35, 35), loseFocusWhenWalk, string.Empty);
		
	}
	
	//Ventanas
	private void VentanaPestanias(){
		// i indexes the tab list and j gives the slot, 81 px apart; the third tab (i = 2) starts
		// at rectaPestanias.x + 162.
		int i = 0;
		int j = 0;
		while(i < pestanias.Length){
			Rect individualPestania = new Rect(rectaPestanias.x + 81 * j, rectaPestanias.y + 15f, rectaPestanias.width, rectaPestanias.height);
			if(pestaniaSeleccionada == pestanias[i].idPestania){
				GUI.DrawTexture(individualPestania, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaSel));
				GUI.Label(individualPestania, pestanias[i].name, "PestaniaName");
			}else{
				GUI.DrawTexture(individualPestania, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_pestaniaNoSel));
				GUI.Label(individualPestania, pestanias[i].name, "PestaniaNameBlack");
			}
			if(GUI.Button(individualPestania, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco)){
				SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"));
				// Selects the tab by its idPestania, not by its position in the array, so the
				// panel switch in MyOnGUI follows those ids.
				pestaniaSeleccionada = pestanias[i].idPestania;
			}
			
			j++;
			i++;
		}
	}
	
	/// <summary>
	/// ConfiguracionGeneral.interfazInGame acts as a shared lock: the window opens only if no other
	/// in-game interface holds it, and the return value says whether it opened.
	/// </summary>
	public bool ActiveMenu(){
		if(ConfiguracionGeneral.interfazInGame == false){
			activeMenu = true;
			ConfiguracionGeneral.interfazInGame = true;
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Plays the closing sound, saves, and releases the shared interface lock.
	/// </summary>
	public void CloseMenu(){
		SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"));
		SaveOptions();
		activeMenu = false;
		ConfiguracionGeneral.interfazInGame = false;
	}
	//Opciones
	private void SaveOptions(){
        
		PlayerPrefs.SetInt("Option_camera_followChar", rpg_camera.rotateFollow == true ? 1 : 0);
		PlayerPrefs.SetInt("Option_camera_mouseControl", rpg_camera.mouseControl == true ? 1 : 0);
		PlayerPrefs.SetFloat("Option_camera_Distance", rpg_camera.desiredDistance);
		PlayerPrefs.SetFloat("Option_camera_Height", rpg_camera.mouseY);
		PlayerPrefs.SetFloat("Option_camera_Rotation", rpg_camera.mouseX);
		PlayerPrefs.SetInt("Option_camera_Effects", effectsCamera.efectosDisponibles == true ? 1 : 0);
		PlayerPrefs.SetInt("Option_camera_SSAO", mainCamera.GetComponent<SSAOPro>().enabled == true ? 1 : 0);
		PlayerPrefs.SetInt("Option_Interface_Size", bigWindowInterface == true ? 1 : 0);
		PlayerPrefs.SetInt("Option_Quality_Level", QualitySettings.GetQualityLevel());
		PlayerPrefs.SetInt("Option_Sound_Mute", SoundManager.IsMuted() == true ? 1 : 0);
		PlayerPrefs.SetFloat("Option_Sound_MusicVolume", SoundManager.GetVolumeMusic());
		PlayerPrefs.SetFloat("Option_Sound_FXVolume", SoundManager.GetVolumeSFX());
		PlayerPrefs.SetInt("Option_Sound_EnableVoices", voiceControl.enableVoices == true ? 1 : 0);
		PlayerPrefs.SetInt("Option_GamePlay_DTWalk", basicAtack.doubleTouchToWalk == true ? 1 : 0);
		PlayerPrefs.SetInt("Option_GamePlay_DTItems", mainInterface.doubleTouchToItems == true ? 1 : 0);
		PlayerPrefs.SetInt("Option_GamePlay_LFWWalk", loseFocusWhenWalk == true ? 1 : 0);
	}
	/// <summary>
	/// Defaults include camera distance 23, height 44, quality 0, music volume 0.6, SFX volume 1,
	/// voices on and lose-focus on. The DTWalk and DTItems keys are written twice with the same
	/// value. LoadOptions is called at the end to apply them.
	/// </summary>
	private void StartOptions(){
		PlayerPrefs.SetInt("Option_camera_followChar", 0);
		PlayerPrefs.SetInt("Option_camera_mouseControl", 0);
		PlayerPrefs.SetInt("Option_Interface_Size", 0);
		PlayerPrefs.SetFloat("Option_camera_Distance", 23);
		PlayerPrefs.SetFloat("Option_camera_Height", 44);
		PlayerPrefs.SetFloat("Option_camera_Rotation", 0);
		PlayerPrefs.SetInt("Option_camera_SSAO", 0);
		PlayerPrefs.SetInt("Option_Quality_Level", 0);
		PlayerPrefs.SetInt("Option_camera_Effects", 0);
		
        //Sound
        PlayerPrefs.SetInt("Option_Sound_Mute", 0);
        PlayerPrefs.SetFloat("Option_Sound_MusicVolume", 0.6f);
        PlayerPrefs.SetFloat("Option_Sound_FXVolume", 1);
        PlayerPrefs.SetInt("Option_Sound_EnableVoices", 1);

        //GamePlay
        PlayerPrefs.SetInt("Option_GamePlay_DTWalk", 0);
        PlayerPrefs.SetInt("Option_GamePlay_DTItems", 0);
        PlayerPrefs.SetInt("Option_GamePlay_AAWAttacked", 1);

        //Controls

		PlayerPrefs.SetInt("Option_GamePlay_DTWalk", 0);
		PlayerPrefs.SetInt("Option_GamePlay_DTItems", 0);
		PlayerPrefs.SetInt("Option_GamePlay_LFWWalk", 1);
		
		Debug.LogWarning("Opciones iniciadas correctamente");
		PlayerPrefs.SetInt("OpcionesIniciadas", 1);
		LoadOptions();
	}
	/// <summary>
	/// Quality is applied after the camera values and sets distanceMax and clamps the current
	/// distance; the desiredDistance read here is not clamped.
	/// </summary>
	private void LoadOptions(){

		rpg_camera.rotateFollow = PlayerPrefs.GetInt("Option_camera_followChar") == 1 ? true : false;
		rpg_camera.mouseControl = PlayerPrefs.GetInt("Option_camera_mouseControl") == 1 ? true : false;
		bigWindowInterface = PlayerPrefs.GetInt("Option_Interface_Size") == 1 ? true : false;
		// Records the loaded size so that later toggling can be detected as a change.
		bigWindowInterfaceTemp = bigWindowInterface;
		rpg_camera.desiredDistance = PlayerPrefs.GetFloat("Option_camera_Distance");
		rpg_camera.mouseY = PlayerPrefs.GetFloat("Option_camera_Height");
		rpg_camera.mouseX = PlayerPrefs.GetFloat("Option_camera_Rotation");
		effectsCamera.efectosDisponibles = PlayerPrefs.GetInt("Option_camera_Effects") == 1 ? true : false;
		mainCamera.GetComponent<SSAOPro>().enabled = PlayerPrefs.GetInt("Option_camera_SSAO") == 1 ? true : false;
		
		QualityLevelOption(PlayerPrefs.GetInt("Option_Quality_Level"));

		SoundManager.Mute(PlayerPrefs.GetInt("Option_Sound_Mute") == 1 ? true : false);
		SoundManager.SetVolumeMusic(PlayerPrefs.GetFloat("Option_Sound_MusicVolume"));
		SoundManager.SetVolumeSFX(PlayerPrefs.GetFloat("Option_Sound_FXVolume"));
		voiceControl.enableVoices = PlayerPrefs.GetInt("Option_Sound_EnableVoices") == 1 ? true : false;


		basicAtack.doubleTouchToWalk = PlayerPrefs.GetInt("Option_GamePlay_DTWalk") == 1 ? true : false;
		mainInterface.doubleTouchToItems = PlayerPrefs.GetInt("Option_GamePlay_DTItems") == 1 ? true : false;
		loseFocusWhenWalk = PlayerPrefs.GetInt("Option_GamePlay_LFWWalk") == 1 ? true : false;
	}
	/// <summary>
	/// GameObject.Find returns null rather than throwing when nothing matches, so in scenes without
	/// these objects the fields stay null. The try blocks in QualityLevelOption then absorb the
	/// resulting errors.
	/// </summary>
	private void GetComponentsFromWorld(){
		try{
			waipointManager =  GameObject.Find("Waypoint Manager"); //Busco el gestor de waypoints
		}catch{
		}
		try{
			particulasMundo = GameObject.Find("Particulas_Mundo"); //Busco el gestor de las particulas del mundo
		}catch{
		}
		try{
			animacionPajaros1 = GameObject.Find("Swarm Orbit Center_sparrow_1"); //Busco los pajaros
			animacionPajaros2 = GameObject.Find("Swarm Orbit Center_sparrow_2");
		}catch{
			
		}
		
	}
	/// <summary>
	/// Each world adjustment has its own try block, so an object missing from one scene doesn't
	/// stop the rest. For example, level 4 turns foliage, birds and particles on, sets the presence
	/// radius to 60, uses the HQ camera limit and a far clip of 160.
	/// </summary>
	public void QualityLevelOption(int level){
		// Static copy of the last requested level, readable anywhere in the scene.
		qualityLevel = level;
		//OBJETOS AGARRAS HIERBA
		try{
			// Levels 0 and 1 hide trees and foliage on every child terrain of TerrainSliced, and 2
			// and up show them.
			if(level < 2){
				Transform terreno = GameObject.Find("TerrainSliced").transform;
				for(int i = 0; i < terreno.childCount; i++){
					terreno.GetChild(i).gameObject.GetComponent<Terrain>().drawTreesAndFoliage = false;
				}
			}else{
				Transform terreno = GameObject.Find("TerrainSliced").transform;
				for(int i = 0; i < terreno.childCount; i++){
					terreno.GetChild(i).gameObject.GetComponent<Terrain>().drawTreesAndFoliage = true;
				}
			}
		}catch{
		}
		//PAJAROS
		try{
			if(level < 2){
				animacionPajaros1.SetActive(false);
				animacionPajaros2.SetActive(false);
			}else{
				animacionPajaros1.SetActive(true);
				animacionPajaros2.SetActive(true);
			}
		}catch{
		}
		//AREAS DE ESPERA PARA NPCs DE INTERNET
		try{
			// Only level 0 shrinks the PresenciaPlayer sphere radius to 40; every other level uses
			// 60.
			if(level == 0){
				GameObject.Find("PresenciaPlayer").GetComponent<SphereCollider>().radius = 40;
			}else{
				GameObject.Find("PresenciaPlayer").GetComponent<SphereCollider>().radius = 60;
			}
		}catch{
		}
		//PARTICULAS DE TODO EL MUNDO
		try{
			if(level <= 1){
				particulasMundo.SetActive(false);
			}else{
				particulasMundo.SetActive(true);
			}
		}catch{
		}
		
		// At levels up to 1 and at 2 to 4 the current camera distance is clamped to the new
		// maximum. At level 5 and up the maximum is raised without clamping.
		if(level <= 1){ //ALTURA MAXIMA DE CAMARA
			rpg_camera.distanceMax = SceneController.instance.alturaMaxOptionsLQ;
			if(rpg_camera.distance > SceneController.instance.alturaMaxOptionsLQ){
				rpg_camera.distance = SceneController.instance.alturaMaxOptionsLQ;
			}
			mainCamera.GetComponent<Camera>().farClipPlane = 120;
		}else if(level < 5){
			rpg_camera.distanceMax = SceneController.instance.alturaMaxOptionsHQ;
			if(rpg_camera.distance > SceneController.instance.alturaMaxOptionsHQ){
				rpg_camera.distance = SceneController.instance.alturaMaxOptionsHQ;
			}
			mainCamera.GetComponent<Camera>().farClipPlane = 160;
		}else{
			rpg_camera.distanceMax = SceneController.instance.alturaMaxOptionsHD;
			mainCamera.GetComponent<Camera>().farClipPlane = 1000;
		}
		
		// Applies Unity's quality level after the scene-level changes above.
		QualitySettings.SetQualityLevel(level);
		
		// An exception in the NPC setup is swallowed here, which can leave some NPCs changed and
		// others not.
		try{
			ConfigureNavMesh(level);
		}catch{
			
		}
		
	}
	/// <summary>
	/// At levels 0 and 1, dynamic NPCs are stopped and reset, the waypoint manager is turned off,
	/// and agents and patch events are disabled. Higher levels turn them back on and resume their
	/// routes. Every child of NPCS_Dinamicos is expected to carry navMove, NavMeshAgent,
	/// NPCPatchEvents and NPCController.
	/// </summary>
	private void ConfigureNavMesh(int level){
		if(level <= 1){
			Transform npcsDinamicos = GameObject.Find("NPCS_Dinamicos").transform;
			waipointManager.SetActive(false);
			for(int i = 0; i < npcsDinamicos.childCount; i ++){
				npcsDinamicos.GetChild(i).GetComponent<navMove>().enabled = false;
				npcsDinamicos.GetChild(i).GetComponent<navMove>().ResetToStart();
				npcsDinamicos.GetChild(i).GetComponent<NavMeshAgent>().enabled = false;
				npcsDinamicos.GetChild(i).GetComponent<NPCPatchEvents>().enabled = false;
				npcsDinamicos.GetChild(i).GetComponent<NPCController>().PararRuta();
			}
		}else{
			Transform npcsDinamicos = GameObject.Find("NPCS_Dinamicos").transform;
			waipointManager.SetActive(true);
			for(int i = 0; i < npcsDinamicos.childCount; i ++){
				// The mover is turned on and started first; the NavMeshAgent, patch events and
				// route resume follow.
				navMove movimientoNpc = npcsDinamicos.GetChild(i).GetComponent<navMove>();
				movimientoNpc.enabled = true;
				if(movimientoNpc.enabled){
					movimientoNpc.StartMove();
				}
				npcsDinamicos.GetChild(i).GetComponent<NavMeshAgent>().enabled = true;
				npcsDinamicos.GetChild(i).GetComponent<NPCPatchEvents>().enabled = true;
				npcsDinamicos.GetChild(i).GetComponent<NPCController>().RenaudarRuta();
			}
		}
	}
}
