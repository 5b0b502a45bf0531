/*
 * Draws and drives the local player's in-game HUD with Unity's immediate-mode GUI. It shows
 * health, shield and one resource bar, consumable and ability slots, effect icons for the player
 * and the current target, the target's health bar, menu buttons and the matchmaking queue banners.
 * Update resolves the player's components through the parent's CharInvo and eases the trailing bar
 * values toward the live stats; MyOnGUI draws nothing until Update has found charSpec, then reads
 * those values and turns clicks and number or action keys into item use (GenerarEfecto) or ability
 * casts (EjecutarHabilidad). Pulse opacities, cooldown timers and debounce times live in fields
 * and carry over from one call to the next. Update also watches for a lost connection and
 * reconfigures the minimap camera whenever Options.qualityLevel changes.
 */
using UnityEngine;
using System;

public class MainInterface : MonoBehaviour {
	
	/// <summary>
	/// Read again from the parent on every Update, so it always reflects the parent's current
	/// CharInvo.
	/// </summary>
	private CharInvo charInvo;
	/// <summary>
	/// charSpec, charEffects, habilidadesMethods and basicAtack are filled in Update once
	/// charInvo.mainPlayer exists; MyOnGUI skips all drawing while charSpec is still null.
	/// </summary>
	private CharSpec charSpec;
	private CharEffects charEffects;
	private EnemySpells habilidadesMethods;
	public RecursosInterfaz recursosInterfaz;
	private BasicAtack basicAtack;

	/// <summary>
	/// Caps how many consumable slots are drawn. The slot position also indexes teclasConsumibles,
	/// which has ten keys, so this must stay at 10 or below.
	/// </summary>
	public int maxConsumibleItemsCount = 10;
	public int maxEffectsInWindow = 10;
	/// <summary>
	/// When false, MyOnGUI draws nothing at all, though Update keeps the trailing values current.
	/// </summary>
	public bool activeInterface = true;
	private GameObject spellArea;
	private VoiceControl voiceControl;
	private EffectsControl effectsControl;

	public NotifyWindow notifyWindow;
	[HideInInspector]
	public Rect topNotifycationsRect;

	//Las variables para el cálculo de las barras
	private float contadorEsperaPVP = 0f;
	private float contadorEsperaPVE = 0f;

	public GUISkin skinGeneral;

	/// <summary>
	/// Offset applied through SumarRectas to the level rect when the expIcon texture is drawn in
	/// place of level digits.
	/// </summary>
	public Rect posicionCalaveraEnemy = new Rect(5f, 25f, -40f, 0f);
	
	//El tamaño de la interfaz, multiplica al ancho y al alto de cada rectangulo
	public static float hudScale = 1f;

	/// <summary>
	/// Index of the ability armed by a targeted cast, or -1 when none is armed. EjecutarHabilidad
	/// toggles it, and MyOnGUI clears it when the slot runs short of resources.
	/// </summary>
	[HideInInspector]
	public int habilidadActiva = -1;
	
	/// <summary>
	/// Each member indexes rectasMS, so the order of these members must match the order of the
	/// rects assigned to that array.
	/// </summary>
	public enum MainScreen
	{
		emptyBars, 
		statsBackground, 
		liveBar, 
		energyBar, 
		manaBar, 
		
		fondoHabilidades, 
		marcoHabilidades, 
		marcoMapa,
		opciones,

		fondoEfectos,
		marcoEfectos,
		barraObjetivo,
		barraObjetivoFront,
		barraObjetivoVida,
		marcoEnemigo,
		fondoEfectosEnemigo,
		furiaBar,
		shieldBar,
		betaButton,
	};

	/// <summary>
	/// The last target whose trailing health was seeded; a change of target resets vidaTempObjetivo
	/// so the bar does not animate from the previous target's health.
	/// </summary>
	GameObject objetivoTemp = null;

	/// <summary>
	/// Shared pulse alpha for the selected consumable and the armed ability. It swings between 0.7
	/// and 1.0 at one unit per second and is advanced once for each highlighted slot on every call.
	/// </summary>
	private float opacidadEffectHa = 1f;
	/// <summary>
	/// Pulse alpha for expiring effect icons. It swings between 0.3 and 0.8 at 0.5 per second and
	/// is advanced once for each active effect counted on every call.
	/// </summary>
	private float opacidadEffectTime = 1f;

	/// <summary>
	/// One key per ability slot, indexed by the slot number, so it needs at least as many entries
	/// as charSpec.habilidades.
	/// </summary>
	public KeyCode[] teclasAcciones;
	/// <summary>
	/// Time of the last key-triggered ability. A new key press counts only 0.3 s later, and clicks
	/// update this time as well.
	/// </summary>
	private float lastSpellTime = 0f;
	/// <summary>
	/// Keys for consumable slots by drawn position, not by item index. For example, if only items 0
	/// and 2 are usable, item 2 sits in the second slot and answers to Alpha2.
	/// </summary>
	private KeyCode[] teclasConsumibles = {
		KeyCode.Alpha1,
		KeyCode.Alpha2,
		KeyCode.Alpha3,
		KeyCode.Alpha4,
		KeyCode.Alpha5,
		KeyCode.Alpha6,
		KeyCode.Alpha7,
		KeyCode.Alpha8,
		KeyCode.Alpha9,
		KeyCode.Alpha0
	};
	/// <summary>
	/// Index into itemsConsumibles of the item selected by a first tap when doubleTouchToItems is
	/// on; -1 means no item is selected.
	/// </summary>
	private int consumibleActivo = -1;
	/// <summary>
	/// A selection lapses once timeToCanceleConsumible passes this many seconds. The timer only
	/// runs while the selected item is drawn and ready.
	/// </summary>
	private float totalTimeToCanceleConsumible = 2.5f;
	private float timeToCanceleConsumible = 0f;
	private bool estadoOpEffectHa = false;
	private bool estadoEffectTime = false;
	/// <summary>
	/// Debounce for consumable hotkeys, shared by all slots, so two different number keys within
	/// 0.3 s fire only the first.
	/// </summary>
	private float lastConsumibleTime = 0f;
	/// <summary>
	/// Set by the first ExitDungeon call so that repeated confirmations do not load the scene and
	/// disconnect a second time.
	/// </summary>
	private bool disconnectedFromGame = false;

	/// <summary>
	/// Starts at -1, so the first Update whose Options.qualityLevel differs from it configures the
	/// minimap camera.
	/// </summary>
	int qualityLevelTemp = -1;

	//Las rectas de la interfaz principal
	[HideInInspector]
	public Rect[] rectasMS;

	/// <summary>
	/// Trailing values that lag behind the live stats. Each jumps up at once when the stat rises
	/// and decays toward it when the stat falls; they are drawn faded behind the live bar to show
	/// recent loss.
	/// </summary>
	private float vidaTemp = 0f;
	private float manaTemp = 0f;
	private float energiaTemp = 0f;
	private float vidaTempObjetivo = 0f;
	private float furiaTemp = 0f;

	[HideInInspector]
	public Rect rectaConsumibles;

	public Rect heroShopRect;
	public Texture heroShopTexture;

	//Las variables y rectas de la numeracion
	[HideInInspector]
	public Rect numeracionNivelEnemyRect;
	[HideInInspector]
	public Rect numeracionNivelEnemyRect_Izq;
	[HideInInspector]
	public Rect numeracionNivelEnemyRect_Der;
	
	[HideInInspector]
	public Rect rectaAvisoMaxConsumibles;

	[HideInInspector]
	public bool doubleTouchToItems = false;

	// Use this for initialization
	void Start () {
		// Requires a child named SpellArea with a MeshRenderer, used by EjecutarHabilidad to show
		// a targeted ability's range.
		spellArea = transform.FindChild("SpellArea").gameObject;
		effectsControl = GameObject.Find("ControlEfectos").GetComponent<EffectsControl>();
		voiceControl = GameObject.Find("MainPlayer").transform.FindChild("SoundManager").transform.FindChild("VoiceControl").GetComponent<VoiceControl>();

		// Refreshes the consumable list before the first MyOnGUI reads itemsConsumibles.
		ItemsControl.instance.ActualizarConsumibles();
		
		// Restores normal time so the Time.deltaTime based bar easing, pulses and counters
		// advance.
		Time.timeScale = 1f;

		// Points the minimap camera straight down. Unparenting it afterwards keeps that world
		// rotation but stops it from following this object, and CambiarConfiguracionCamara later
		// finds it by name.
		transform.FindChild("MiniMapa").transform.rotation = Quaternion.Euler(90, 0, 0);
		transform.FindChild("MiniMapa").transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () {

		// While the connection is down, a notification with a 120 s countdown is raised. Checking
		// activeMenu stops a new one being generated every frame, and both callbacks are the
		// method name DisconnectGameNoInternet, resolved on this object.
		if(!InternetConexion.thereIsConnection)
		{
			if(!notifyWindow.activeMenu)
			{
				notifyWindow.SetCountDown(120f);
				notifyWindow.GenerarNotificacion("The connection to the server was lost\nDisconnecting from the game in </contador> seconds", this.gameObject, "DisconnectGameNoInternet", "DisconnectGameNoInternet", NotifyWindow.WindowType.lostConnection);
			}
		}

		// Fetched each frame before anything else, so the HUD follows whatever CharInvo the parent
		// has now.
		charInvo = transform.parent.gameObject.GetComponent<CharInvo>();
		if(charInvo.mainPlayer != null)
		{
			// charEffects doubles as a marker for whether the four player references have been
			// resolved, so they are fetched together only on the first frame that mainPlayer is
			// present.
			if(charEffects == null)
			{
				charEffects = charInvo.mainPlayer.GetComponent<CharEffects>();
				charSpec = charInvo.mainPlayer.GetComponent<CharSpec>();
				habilidadesMethods = transform.parent.FindChild("HabilidadesMethods").GetComponent<EnemySpells>();
				basicAtack = charInvo.mainPlayer.GetComponent<BasicAtack>();
			}
			// The bars are eased only for the player flagged playerEsencial; for any other player
			// MyOnGUI destroys this HUD.
			if(charInvo.playerEsencial)
			{	//Si no eres el jugador la interfaz no está disponible
				if(GameLogic.connected)
				{
					if(charInvo == null)
					{
						charInvo = transform.parent.gameObject.GetComponent<CharInvo>();
					}
					if(charEffects == null && charInvo.mainPlayer != null)
					{
						charEffects = charInvo.mainPlayer.GetComponent<CharEffects>();
					}
					if(charSpec == null && charInvo.mainPlayer != null)
					{
						charSpec = charInvo.mainPlayer.GetComponent<CharSpec>();
					}
					if(habilidadesMethods == null)
					{
						transform.parent.FindChild("HabilidadesMethods").GetComponent<EnemySpells>();
					}
					if(basicAtack == null && charInvo.mainPlayer != null)
					{
						charInvo.mainPlayer.GetComponent<BasicAtack>();
					}
				}

				// A rise snaps the trailing value up, while a fall closes 2 × deltaTime of the gap
				// each frame. For example, trailing 100 and live 60 at deltaTime 0.02 gives 100 −
				// 40 × 2 × 0.02 = 98.4, so about 4% of the gap closes per frame.
				if(charSpec.vidaActual > vidaTemp)
				{	//Sumar venida actual
					vidaTemp = charSpec.vidaActual;
				}
				else if(charSpec.vidaActual < vidaTemp)
				{ 	//Descontar la vida actual
					vidaTemp -= (vidaTemp - charSpec.vidaActual) * 2.0f * Time.deltaTime;
				}

				if(charSpec.furiaActual > furiaTemp)
				{	//Sumar furia actual
					furiaTemp = charSpec.furiaActual;
				}
				else if(charSpec.furiaActual < furiaTemp)
				{ 	//Descontar la furia actual
					furiaTemp -= (furiaTemp - charSpec.furiaActual) * 2.0f * Time.deltaTime;
				}

				if(charSpec.manaActual > manaTemp)
				{	//Sumar mana actual
					manaTemp = charSpec.manaActual;
				}
				else if(charSpec.manaActual < manaTemp)
				{ 	//Descontar el mana actual
					manaTemp -= (manaTemp - charSpec.manaActual) * 2.0f * Time.deltaTime;
				}

				if(charSpec.energiaActual > energiaTemp)
				{	//Sumar energia actual
					energiaTemp = charSpec.energiaActual;
				}
				else if(charSpec.energiaActual < energiaTemp)
				{ 	//Descontar la energia actual
					energiaTemp -= (energiaTemp - charSpec.energiaActual) * 2.0f * Time.deltaTime;
				}
			}
		}

		// Reconfigures the minimap camera only when the quality level changes, then remembers the
		// new level so this runs once per change.
		if(Options.qualityLevel != qualityLevelTemp)
		{
			CambiarConfiguracionCamara();
			qualityLevelTemp = Options.qualityLevel;
		}
	}

	/// <summary>
	/// Invoked by name from the lost-connection notification and returns to the login scene.
	/// </summary>
	private void DisconnectGameNoInternet()
	{
		LoadingScreen.LoadLevel("LoginAccount");
	}

	//La ventana que se muestar cuando estamos en reespawn
	private void VentanaMiniNumeros(Rect rectaFinalHabilidades, int windowID)
	{
		// Seconds left on the item's cooldown plus one, truncated. For example, reespawnItem 30
		// with 12.4 s elapsed gives 18.6, shown as "18". The caller only gets here while elapsed
		// is below reespawnItem and lastTimeToSpawn is not zero, so the value is at least 1 and
		// the string has no minus sign.
		string items = ((int)((ItemsControl.instance.itemsConsumibles[windowID].reespawnItem) - (Time.time - ItemsControl.instance.itemsConsumibles[windowID].lastTimeToSpawn) + 1.0f)).ToString();
		// Values of three digits (100 s or more) draw the texture at index 10 in place of the
		// digits.
		if(items.Length == 3)
		{
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/4 - recursosInterfaz.numerosInterfaces[windowID].width/2 + 15.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/4 - recursosInterfaz.numerosInterfaces[windowID].height/2 + 15.0f, 45.0f, 55.0f), recursosInterfaz.numerosInterfaces[10]);
		}
		else if(items.Length == 2)
		{
			// Two digits are drawn as two textures side by side, each selected by parsing one
			// character as its index in numerosInterfaces.
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/4 - 28.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/4 - 22.0f, 45.0f, 55.0f), recursosInterfaz.numerosInterfaces[int.Parse(items.Substring(0,1))]);
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/4 - 8.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/4 - 22.0f, 45.0f, 55.0f), recursosInterfaz.numerosInterfaces[int.Parse(items.Substring(1,1))]);
		}
		else {
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/4 - recursosInterfaz.numerosInterfaces[windowID].width/2 + 15.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/4 - recursosInterfaz.numerosInterfaces[windowID].height/2 + 15.0f, 45.0f, 55.0f), recursosInterfaz.numerosInterfaces[int.Parse(items.Substring(0,1))]);
		}

	}
	//La ventana que se muestar cuando estamos en reespawn
	private void VentanaMiniNumerosHD(Rect rectaFinalHabilidades, int windowID)
	{
		// Same countdown as VentanaMiniNumeros, drawn with smaller 25×30 digit rects for the
		// bigInterface == 1 layout.
		string items = ((int)((ItemsControl.instance.itemsConsumibles[windowID].reespawnItem) - (Time.time - ItemsControl.instance.itemsConsumibles[windowID].lastTimeToSpawn) + 1.0f)).ToString();
		if(items.Length == 3)
		{
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/4 - recursosInterfaz.numerosInterfaces[windowID].width/2 + 21.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/4 - recursosInterfaz.numerosInterfaces[windowID].height/2 + 23.0f, 25.0f, 30.0f), recursosInterfaz.numerosInterfaces[10]);
		}
		else if(items.Length == 2)
		{
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/4 - 20.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/4 - 15.0f, 25.0f, 30.0f), recursosInterfaz.numerosInterfaces[int.Parse(items.Substring(0,1))]);
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/4 - 7.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/4 - 15.0f, 25.0f, 30.0f), recursosInterfaz.numerosInterfaces[int.Parse(items.Substring(1,1))]);
		}
		else {
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/4 - recursosInterfaz.numerosInterfaces[windowID].width/2 + 21.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/4 - recursosInterfaz.numerosInterfaces[windowID].height/2 + 23.0f, 25.0f, 30.0f), recursosInterfaz.numerosInterfaces[int.Parse(items.Substring(0,1))]);
		}
		
	}
	
	//La ventana que se muestar cuando estamos en reespawn
	private void VentanaNumeros(Rect rectaFinalHabilidades, int windowID)
	{
		// Remaining ability cooldown plus one, truncated. For example, tiempoReespawn 8 with
		// durActualHabilidad 2.5 gives 6.5, shown as "6". Values of 100 or more fall into the else
		// branch and show only their first digit.
		string habilidades = ((int)(charSpec.habilidades[windowID].tiempoReespawn - charSpec.durActualHabilidad[windowID] + 1.0f)).ToString();
		if(habilidades.Length == 2)
		{
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/2 - 42.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/2 - 32.0f, 55.0f, 65.0f), recursosInterfaz.numerosInterfaces[int.Parse(habilidades.Substring(0,1))]);
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/2 - 15.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/2 - 32.0f, 55.0f, 65.0f), recursosInterfaz.numerosInterfaces[int.Parse(habilidades.Substring(1,1))]);
		}
		else {
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/2 - (recursosInterfaz.numerosInterfaces[windowID].width/2), rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/2 - (recursosInterfaz.numerosInterfaces[windowID].height/2), recursosInterfaz.numerosInterfaces[windowID].width, recursosInterfaz.numerosInterfaces[windowID].height), recursosInterfaz.numerosInterfaces[int.Parse(habilidades.Substring(0,1))]);
		}

	}

	//La ventana que se muestar cuando estamos en reespawn
	private void VentanaNumerosHD(Rect rectaFinalHabilidades, int windowID)
	{
		// Same countdown as VentanaNumeros, placed for the bigInterface == 1 layout with 45×55
		// digits.
		string habilidades = ((int)(charSpec.habilidades[windowID].tiempoReespawn - charSpec.durActualHabilidad[windowID] + 1.0f)).ToString();
		if(habilidades.Length == 2)
		{
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/2 - 36.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/2 - 28.0f, 45.0f, 55.0f), recursosInterfaz.numerosInterfaces[int.Parse(habilidades.Substring(0,1))]);
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/2 - 11.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/2 - 28.0f, 45.0f, 55.0f), recursosInterfaz.numerosInterfaces[int.Parse(habilidades.Substring(1,1))]);
		}
		else {
			GUI.DrawTexture(new Rect(rectaFinalHabilidades.x + rectasMS[(int)MainScreen.fondoHabilidades].width/2 - (recursosInterfaz.numerosInterfaces[windowID].width/2) + 10.0f, rectaFinalHabilidades.y + rectasMS[(int)MainScreen.fondoHabilidades].height/2 - (recursosInterfaz.numerosInterfaces[windowID].height/2) + 10.0f, 45.0f, 55.0f), recursosInterfaz.numerosInterfaces[int.Parse(habilidades.Substring(0,1))]);
		}
		
	}
	
	
	//La ventana que se muestra en el nivel del personaje
	private void VentanaNumeros(Rect rectaNumeracion, int valorNumeros, int colorNumeros)
	{
		string nivelNumeros = "";

		// Levels at least ten above PlayerController.maxPlayerLevel show the expIcon texture
		// instead of digits. For example, with a cap of 50, any level of 60 or more gets the icon.
		if(valorNumeros >= PlayerController.maxPlayerLevel + 10)
		{
			nivelNumeros = "Calavera";
		}
		else
		{
			nivelNumeros = valorNumeros.ToString();
		}

		if(nivelNumeros == "Calavera")
		{
			GUI.DrawTexture(rectaNumeracion.SumarRectas(posicionCalaveraEnemy), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.expIcon));
		}
		else if(nivelNumeros.Length == 2)
		{
			// Two-digit levels use the left and right offsets; any other length draws only its
			// first digit in the base rect.
			GUI.DrawTexture(rectaNumeracion.SumarRectas(numeracionNivelEnemyRect_Izq), recursosInterfaz.numerosInterfaces[int.Parse(nivelNumeros.Substring(0,1))]);
			GUI.DrawTexture(rectaNumeracion.SumarRectas(numeracionNivelEnemyRect_Der), recursosInterfaz.numerosInterfaces[int.Parse(nivelNumeros.Substring(1,1))]);
		}
		else {	//Numeros del 0 al 9
			GUI.DrawTexture(rectaNumeracion, recursosInterfaz.numerosInterfaces[int.Parse(nivelNumeros.Substring(0,1))]);
		}
	}

	//La barra de vida del objetivo
	private void BarraVidaObjetivo(CharSpec charSpecObjetivo)
	{
		// Seeds the trailing value with the new target's current health so the bar starts
		// full-width at the right size instead of sliding from the previous target.
		if(objetivoTemp != basicAtack.objetivo)
		{
			vidaTempObjetivo = charSpecObjetivo.vidaActual;
			objetivoTemp = basicAtack.objetivo;
		}

		// Same snap-up and 2 × deltaTime decay as the player's bars in Update, but advanced here
		// during drawing.
		if(charSpecObjetivo.vidaActual > vidaTempObjetivo)
		{	//Sumar venida actual
			vidaTempObjetivo = charSpecObjetivo.vidaActual;
		}
		else if(charSpecObjetivo.vidaActual < vidaTempObjetivo)
		{ 	//Descontar la vida actual
			vidaTempObjetivo -= (vidaTempObjetivo - charSpecObjetivo.vidaActual) * 2.0f * Time.deltaTime;;
		}
		// Keeps the trailing value within −1 to vidaTotal so the faded bar never grows past the
		// frame.
		if(vidaTempObjetivo > charSpecObjetivo.vidaTotal)
		{
			vidaTempObjetivo = charSpecObjetivo.vidaTotal;
		}
		if(vidaTempObjetivo < -1f)
		{
			vidaTempObjetivo = -1f;
		}

		GUI.DrawTexture(rectasMS[(int)MainScreen.barraObjetivo], MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_barraObjetivo));
		GUI.color = new Color(1,1,1,0.5f);
		if(vidaTempObjetivo < 0f)
			vidaTempObjetivo = -1f;
		// Writes back into the target's CharSpec, flooring negative health at −1.
		if(charSpecObjetivo.vidaActual < 0f)
			charSpecObjetivo.vidaActual = -1f;

		Texture2D texturainterior;
		Texture2D escudoInterior;
		// Friendly targets get the ally textures for both the health fill and the shield.
		if(!basicAtack.objetivoAmistoso)
		{
			texturainterior = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_barraObjetivoBar);
			escudoInterior = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_StatsBarShieldEnemy);
		}
		else
		{
			texturainterior = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_barraObjetivoBarAliado);
			escudoInterior = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_StatsBarShieldEnemyAliado);
		}
		// The faded trailing fill is drawn first at half alpha, then the live fill at full alpha
		// over it, so only the recently lost portion shows faded. Both widths are the frame width
		// times a fraction of vidaTotal.
		GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.barraObjetivoVida].x, rectasMS[(int)MainScreen.barraObjetivoVida].y, rectasMS[(int)MainScreen.barraObjetivoVida].width * (vidaTempObjetivo/charSpecObjetivo.vidaTotal), rectasMS[(int)MainScreen.barraObjetivoVida].height), texturainterior);
		GUI.color = new Color(1,1,1,1);
		GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.barraObjetivoVida].x, rectasMS[(int)MainScreen.barraObjetivoVida].y, rectasMS[(int)MainScreen.barraObjetivoVida].width * (charSpecObjetivo.vidaActual/charSpecObjetivo.vidaTotal), rectasMS[(int)MainScreen.barraObjetivoVida].height), texturainterior);

		// The shield is clamped to vidaTotal in the target's CharSpec, so its fill is never wider
		// than the bar. It is drawn from the same left edge, over the health.
		if(charSpecObjetivo.escudoActual > charSpecObjetivo.vidaTotal)
			charSpecObjetivo.escudoActual = charSpecObjetivo.vidaTotal;
		
		GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.barraObjetivoVida].x, rectasMS[(int)MainScreen.barraObjetivoVida].y, rectasMS[(int)MainScreen.barraObjetivoVida].width * (charSpecObjetivo.escudoActual/charSpecObjetivo.vidaTotal), rectasMS[(int)MainScreen.barraObjetivoVida].height), escudoInterior);

		// Boss targets get a different front frame. The last argument to VentanaNumeros is not
		// read by that method, so both branches draw the level the same way.
		if(charSpecObjetivo.bossEnemy)
		{
			GUI.DrawTexture(rectasMS[(int)MainScreen.barraObjetivoFront], MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.barraObjetivoFront2));
			VentanaNumeros(rectasMS[(int)MainScreen.barraObjetivoVida].SumarRectas(numeracionNivelEnemyRect), charSpecObjetivo.nivelPersonaje, 1);
		}
		else {
			GUI.DrawTexture(rectasMS[(int)MainScreen.barraObjetivoFront], MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_barraObjetivoFront));
			VentanaNumeros(rectasMS[(int)MainScreen.barraObjetivoVida].SumarRectas(numeracionNivelEnemyRect), charSpecObjetivo.nivelPersonaje, 0);
		}
	}


	public void MyOnGUI()
	{
		// Nothing is drawn or handled until Update has resolved charSpec for the local player.
		if(charInvo != null && charSpec != null)
		{
			if(activeInterface)
			{
				if(charInvo.playerEsencial)
				{
					GUI.DrawTexture(rectasMS[(int)MainScreen.emptyBars], MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_emptyBars));

					// The hero shop button only exists outside offline mode. Its clickable area is
					// an inset of heroShopRect computed by SumarRectas.
					if(!ControlBD.instance.offlineMode)
					{
						GUI.DrawTexture(heroShopRect, heroShopTexture);
						if(GUI.Button(heroShopRect.SumarRectas(new Rect(10f, 50f, -10f, -100f)),"", ConfiguracionGeneral.instance.estiloEnBlanco))
						{
							GUIController.heroShop.ActiveMenu();
						}
					}

					GUI.color = new Color(1f, 1f, 1f, 0.5f);

					//Pintamos la vida
					if(charSpec.vidaActual > charSpec.vidaTotal)
					{
						charSpec.vidaActual = charSpec.vidaTotal;
					}
					if(vidaTemp > charSpec.vidaTotal)
					{
						vidaTemp = charSpec.vidaTotal;
					}

					GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.liveBar].x, rectasMS[(int)MainScreen.liveBar].y, rectasMS[(int)MainScreen.liveBar].width * (vidaTemp/charSpec.vidaTotal), rectasMS[(int)MainScreen.liveBar].height), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_statsBarLive));
					GUI.color = new Color(1,1,1,1);
					GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.liveBar].x, rectasMS[(int)MainScreen.liveBar].y, rectasMS[(int)MainScreen.liveBar].width * (charSpec.vidaActual/charSpec.vidaTotal), rectasMS[(int)MainScreen.liveBar].height), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_statsBarLive));

					if(charSpec.escudoActual > charSpec.vidaTotal)
						charSpec.escudoActual = charSpec.vidaTotal;
					
					GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.shieldBar].x, rectasMS[(int)MainScreen.shieldBar].y, rectasMS[(int)MainScreen.shieldBar].width * (charSpec.escudoActual/charSpec.vidaTotal), rectasMS[(int)MainScreen.shieldBar].height), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_StatsBarShield));

					// Only one resource bar is drawn, with energy first, then mana, then fury. A
					// character with both energy and mana shows only energy.
					if(charSpec.energia > 0f)
					{	//Pintamos la energia
						if(charSpec.energiaActual > charSpec.energia)
							charSpec.energiaActual = charSpec.energia;
						if(energiaTemp > charSpec.energia)
						{
							energiaTemp = charSpec.energia;
						}
						GUI.color = new Color(1f, 1f, 1f, 0.5f);
						GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.energyBar].x, rectasMS[(int)MainScreen.energyBar].y, rectasMS[(int)MainScreen.energyBar].width * (energiaTemp/charSpec.energia), rectasMS[(int)MainScreen.energyBar].height), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_StatsBarEnergy));
						GUI.color = new Color(1,1,1,1);
						GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.energyBar].x, rectasMS[(int)MainScreen.energyBar].y, rectasMS[(int)MainScreen.energyBar].width * (charSpec.energiaActual/charSpec.energia), rectasMS[(int)MainScreen.energyBar].height), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_StatsBarEnergy));
					} 
					else if(charSpec.mana > 0f)
					{	//O pintamos el mana
						if(charSpec.manaActual > charSpec.mana)
							charSpec.manaActual = charSpec.mana;
						if(manaTemp > charSpec.mana)
						{
							manaTemp = charSpec.mana;
						}
						GUI.color = new Color(1f, 1f, 1f, 0.5f);
						GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.manaBar].x, rectasMS[(int)MainScreen.manaBar].y, rectasMS[(int)MainScreen.manaBar].width *(manaTemp/charSpec.mana), rectasMS[(int)MainScreen.manaBar].height), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_StatsBarMana));
						GUI.color = new Color(1,1,1,1);
						GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.manaBar].x, rectasMS[(int)MainScreen.manaBar].y, rectasMS[(int)MainScreen.manaBar].width *(charSpec.manaActual/charSpec.mana), rectasMS[(int)MainScreen.manaBar].height), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_StatsBarMana));
					}else if(charSpec.furia > 0f)
					{	//O pintamos la furia
						if(charSpec.furiaActual > charSpec.furia)
							charSpec.furiaActual = charSpec.furia;
						if(furiaTemp > charSpec.furia)
						{
							furiaTemp = charSpec.furia;
						}
						GUI.color = new Color(1f, 1f, 1f, 0.5f);
						GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.furiaBar].x, rectasMS[(int)MainScreen.furiaBar].y, rectasMS[(int)MainScreen.furiaBar].width *(furiaTemp/charSpec.furia), rectasMS[(int)MainScreen.furiaBar].height), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_StatsBarFury));
						GUI.color = new Color(1,1,1,1);
						GUI.DrawTexture(new Rect(rectasMS[(int)MainScreen.furiaBar].x, rectasMS[(int)MainScreen.furiaBar].y, rectasMS[(int)MainScreen.furiaBar].width *(charSpec.furiaActual/charSpec.furia), rectasMS[(int)MainScreen.furiaBar].height), MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_StatsBarFury));
					}

					GUI.DrawTexture(rectasMS[(int)MainScreen.statsBackground], MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_statsBackground));


					//Comprovamos cuantos items utilizables tenemos
					int countItemsUsables = 0;

					// While interfazInGame is set, the slot buttons are disabled. Hotkeys still
					// register, but the use branch below also checks that flag, so no item is
					// used.
					if(ConfiguracionGeneral.interfazInGame)
					{
						GUI.enabled = false;
					}

					// Only items with quantity above zero and a level requirement met by the
					// player take a slot; countItemsUsables is the slot position and the hotkey
					// index.
					for(int i=0; i<ItemsControl.instance.itemsConsumibles.Length; i++)
					{
						if(ItemsControl.instance.itemsConsumibles[i].cantidad > 0)
						{
							if(ItemsControl.instance.itemsConsumibles[i].nivelItem <= PlayerController.instance.GetPlayerLevel())
							{
								if(countItemsUsables < maxConsumibleItemsCount)
								{
									Rect rectaFinalHabilidades = new Rect(rectaConsumibles.x + countItemsUsables * rectaConsumibles.width + (countItemsUsables * 10), rectaConsumibles.y, rectaConsumibles.width, rectaConsumibles.height);
									Rect imageRectaHabilidades = new	Rect(rectaFinalHabilidades.x + 5, rectaFinalHabilidades.y + 5, rectaFinalHabilidades.width - 10, rectaFinalHabilidades.height - 10);
									GUI.DrawTexture(rectaFinalHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_FondoHabilidades));
									GUI.DrawTexture(imageRectaHabilidades, ItemsControl.instance.itemsConsumibles[i].itemImage);
									GUI.DrawTexture(rectaFinalHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_MarcoHabilidades));

									bool activItem = false;

									// A click or the slot's hotkey marks the item as activated.
									// The hotkey also needs 0.3 s since the last consumable key,
									// and a click resets that timer as well.
									if(GUI.Button(rectaFinalHabilidades, "", ConfiguracionGeneral.instance.estiloEnBlanco) ||
									   (Input.GetKeyDown(teclasConsumibles[countItemsUsables]) && (lastConsumibleTime + 0.3f) < Time.time))
									{
										lastConsumibleTime = Time.time;
										activItem = true;
									}
									// The slot counter rises before the death check, so a dead
									// player's items still take up their positions and hotkeys.
									countItemsUsables ++;
									if(!charSpec.playerMuerto)
									{
										// An item is ready once its cooldown has fully elapsed, or
										// if it has never been used, in which case lastTimeToSpawn
										// is still 0.
										if((Time.time - ItemsControl.instance.itemsConsumibles[i].lastTimeToSpawn >= ItemsControl.instance.itemsConsumibles[i].reespawnItem) || ItemsControl.instance.itemsConsumibles[i].lastTimeToSpawn == 0)
										{
											//Animación efecto activar
											if(consumibleActivo == i)
											{
												GUI.color = new Color(1f, 1f, 1f, opacidadEffectHa);
												GUI.DrawTexture(rectaFinalHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.cuadroHaSeleccionda));
												//Opacidad efecto
												if(estadoOpEffectHa)
												{
													opacidadEffectHa += 1.0f * Time.deltaTime;
													if(opacidadEffectHa >= 1.0f)
													{
														estadoOpEffectHa = !estadoOpEffectHa;
													}
												}
												else
												{
													opacidadEffectHa -= 1.0f * Time.deltaTime;
													if(opacidadEffectHa <= 0.7f)
													{
														estadoOpEffectHa = !estadoOpEffectHa;
													}
												}
												//Se cancela la habilidad activa
												if(timeToCanceleConsumible <= totalTimeToCanceleConsumible)
												{
													timeToCanceleConsumible += 1.0f * Time.deltaTime;
												}
												else
												{
													consumibleActivo = -1;
													timeToCanceleConsumible = 0.0f;
												}
											}

											if(activItem && !ConfiguracionGeneral.interfazInGame)
											{
												// In double-touch mode, an activation on an item
												// that is not selected only selects it (the else
												// branch). Otherwise the item is used immediately.
												if(!doubleTouchToItems || i == consumibleActivo)
												{
													// Items that need a target are used only on a
													// hostile target. UsarItem(1) must succeed before
													// the effect is sent, the cooldown starts and the
													// selection is cleared.
													if(ItemsControl.instance.itemsConsumibles[i].efectoRequiereObjetivo && basicAtack.objetivo != null && !basicAtack.objetivoAmistoso)
													{
														if(ItemsControl.instance.itemsConsumibles[i].UsarItem(1))
														{
															GenerarEfecto(basicAtack.objetivo, ItemsControl.instance.itemsConsumibles[i].effectNumber);
															ItemsControl.instance.itemsConsumibles[i].lastTimeToSpawn = Time.time;

															consumibleActivo = -1;
															timeToCanceleConsumible = 0.0f;
														}
													}
													else if(!ItemsControl.instance.itemsConsumibles[i].efectoRequiereObjetivo)
													{
														if(ItemsControl.instance.itemsConsumibles[i].UsarItem(1))
														{
															// Items that need no target apply their effect to
															// this HUD's parent object, the player.
															GenerarEfecto(transform.parent.gameObject, ItemsControl.instance.itemsConsumibles[i].effectNumber);
															ItemsControl.instance.itemsConsumibles[i].lastTimeToSpawn = Time.time;

															consumibleActivo = -1;
															timeToCanceleConsumible = 0.0f;
														}
													}
													else
													{
														// Reached when the item needs a target but there is
														// none or it is friendly; a voice line is played and
														// nothing is used.
														voiceControl.PlayVoice(VoiceControl.VoiceSound.objetivo_valido, 0.8f, 100f);
													}
												}
												else
												{
													consumibleActivo = i;
													timeToCanceleConsumible = 0.0f;
												}
											}

											GUI.color = new Color(1f, 1f, 1f, 1f);
										}
										else
										{
											// While cooling down, the slot gets the cooldown
											// overlay and a countdown sized to the bigInterface
											// setting, and an activation only plays a voice line.
											GUI.DrawTexture(rectaFinalHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.cuadroHaReespawn));
											if(ConfiguracionGeneral.bigInterface == 0)
											{
												VentanaMiniNumeros(rectaFinalHabilidades, i);
											}
											else if(ConfiguracionGeneral.bigInterface == 1)
											{
												VentanaMiniNumerosHD(rectaFinalHabilidades, i);
											}
											if(activItem)
											{
												voiceControl.PlayVoice(VoiceControl.VoiceSound.en_reespawn, 0.8f, 100f);
											}
										}
									}
								}
							}
						}
					}

					if(ConfiguracionGeneral.interfazInGame)
					{
						GUI.enabled = true;
					}
					
					// The warning appears once the drawn count reaches the cap, including when
					// there are exactly maxConsumibleItemsCount usable items.
					if(countItemsUsables >= maxConsumibleItemsCount)
					{
						GUI.Label(rectaAvisoMaxConsumibles, "Maximum of " + maxConsumibleItemsCount + " consumable items exceeded", "maximoItemsConsumibles");
					}

					for(int i=0; i<charSpec.habilidades.Length; i++)
					{
						// Ability slot i starts at the base rect and is shifted right by i ×
						// (width + 20).
						Rect rectaFinalHabilidades = new Rect(rectasMS[(int)MainScreen.fondoHabilidades].x + (i * rectasMS[(int)MainScreen.fondoHabilidades].width) + (i * 20), rectasMS[(int)MainScreen.fondoHabilidades].y, rectasMS[(int)MainScreen.fondoHabilidades].width, rectasMS[(int)MainScreen.fondoHabilidades].height);
						Rect imageRectaHabilidades = new	Rect(rectaFinalHabilidades.x + 5, rectaFinalHabilidades.y + 5, rectaFinalHabilidades.width - 10, rectaFinalHabilidades.height - 10);
						GUI.DrawTexture(rectaFinalHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_FondoHabilidades));
						GUI.DrawTexture(imageRectaHabilidades, AdvancedGUIAtlas.instance.GetTexture(charSpec.habilidades[i].image));
						GUI.DrawTexture(rectaFinalHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_MarcoHabilidades));

						bool activHabilidad = false;
						// Click or key for slot i, with the same 0.3 s debounce for keys, shared
						// across all ability slots.
						if(GUI.Button(rectaFinalHabilidades, "", ConfiguracionGeneral.instance.estiloEnBlanco) || 
						   (Input.GetKeyDown(teclasAcciones[i]) && (lastSpellTime + 0.3f) < Time.time))
						{
							lastSpellTime = Time.time;
							activHabilidad = true;
						}

						// Slot 2 stays locked below bloqueoNivelHabilidadNormal and slot 3 below
						// bloqueoNivelHabilidadUltima. A locked slot shows the level overlay and
						// only plays a voice line.
						if((i == 2 && PlayerController.instance.GetPlayerLevel() < PlayerController.instance.bloqueoNivelHabilidadNormal) ||
						   (i == 3 && PlayerController.instance.GetPlayerLevel() < PlayerController.instance.bloqueoNivelHabilidadUltima))
						{
							GUI.DrawTexture(rectaFinalHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.cuadroBloqueadoNivel));
							if(activHabilidad)
							{
								voiceControl.PlayVoice(VoiceControl.VoiceSound.nivelNoSuficiente, 0.8f, 100f);;
							}
						}
						else if(!charSpec.playerMuerto)
						{
							//Comprobamos si hay mana suficiente para la habilidad
							bool noMana = HabilidadMana(i);


							// Silence is checked before cooldown, and cooldown before casting, so
							// only one state overlay is drawn and only one outcome follows a
							// press.
							if(charSpec.silenciado)
							{
								GUI.DrawTexture(rectaFinalHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.cuadroSilenciado));
								if(activHabilidad)
								{
									voiceControl.PlayVoice(VoiceControl.VoiceSound.silenciado, 0.8f, 100f);
								}
							}
							else if(charSpec.habilidades[i].enReespawn)
							{
								GUI.DrawTexture(rectaFinalHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.cuadroHaReespawn));
								if(ConfiguracionGeneral.bigInterface == 0)
								{
									VentanaNumeros(rectaFinalHabilidades, i);
								}
								else if(ConfiguracionGeneral.bigInterface == 1)
								{
									VentanaNumerosHD(rectaFinalHabilidades, i);
								}
								if(activHabilidad)
								{
									voiceControl.PlayVoice(VoiceControl.VoiceSound.en_reespawn, 0.8f, 100f);
								}

							}
							else if(activHabilidad)
							{
								if(!noMana)
								{
									EjecutarHabilidad(i);
								}
								else
								{
									voiceControl.PlayVoice(VoiceControl.VoiceSound.sin_energia, 0.8f, 100f);
								}
							}
							// A slot without enough resource gets the no-resource overlay, and if
							// it was the armed ability, habilidadActiva is cleared.
							if(noMana)
							{
								if(habilidadActiva == i)
								{
									habilidadActiva = -1;
								}
								GUI.DrawTexture(rectaFinalHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.cuadroHaNoMana));
							}

							//Animacion cuadro seleccionado
							if(habilidadActiva == i)
							{
								GUI.color = new Color(1f, 1f, 1f, opacidadEffectHa);
								GUI.DrawTexture(rectaFinalHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.cuadroHaSeleccionda));
								if(estadoOpEffectHa)
								{
									opacidadEffectHa += 1.0f * Time.deltaTime;
									if(opacidadEffectHa >= 1.0f)
									{
										estadoOpEffectHa = !estadoOpEffectHa;
									}
								}
								else
								{
									opacidadEffectHa -= 1.0f * Time.deltaTime;
									if(opacidadEffectHa <= 0.7f)
									{
										estadoOpEffectHa = !estadoOpEffectHa;
									}
								}
							}

							GUI.color = new Color(1f, 1f, 1f, 1f);
						}
					}

					//Comprobamos cuantos efectos buenos tenemos
					int countEfectosBuenos = -1;
					//Comprobamos cuantos efectos malos tenemos
					int countEfectosMalos = -1;
					//Miramos que tenemos todos los efectos
					for(int i = 0, countEfectosActivos=0; i<charEffects.effects.Length && countEfectosActivos<maxEffectsInWindow; i++)
					{
						if(charEffects.effects[i] != null)
						{
							if(charEffects.effects[i].activado)
							{
								int numeroBucle = 0;
								int numeroDesplazarEfecto = 0;
								Texture2D marcoEfecto = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_miniMarco);
								// Beneficial effects fill the upper row and harmful ones a row 80
								// px lower. An effect of any other kind keeps position 0 and the
								// default frame.
								if(charEffects.effects[i].emisorEfecto == EffectsControl.Effects.emisoresEfecto.beneficio)
								{
									countEfectosBuenos ++;
									numeroBucle = countEfectosBuenos;
								}
								else if(charEffects.effects[i].emisorEfecto == EffectsControl.Effects.emisoresEfecto.perjuicio)
								{
									countEfectosMalos ++;
									numeroBucle = countEfectosMalos;
									numeroDesplazarEfecto = 80;
									marcoEfecto = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_miniMarcoEnemigo);
								}
								//Animación de la opacidad de los efectos
								if(estadoEffectTime)
								{
									opacidadEffectTime += 0.5f * Time.deltaTime;
									if(opacidadEffectTime >= 0.8f)
									{
										estadoEffectTime = !estadoEffectTime;
									}
								}
								else
								{
									opacidadEffectTime -= 0.5f * Time.deltaTime;
									if(opacidadEffectTime <= 0.3f)
									{
										estadoEffectTime = !estadoEffectTime;
									}
								}

								//Solo pintamos 10 efectos máximo
								if(numeroBucle < maxEffectsInWindow)
								{
									//La variable de la duracion del cuadro de cada efecto
									float duracionEfecto = charEffects.effects[i].duracionEfecto - charEffects.controlEfectos[i].duracionActual + 1f;
									
									if(duracionEfecto < 10)	//Si la duracion es menor de 10 segundos empieza a destellear
									{
										GUI.color = new Color(1f, 1f, 1f, opacidadEffectTime);
									}
									
									//Rects de cada efecto
									Rect rectaFinalHabilidades = new Rect(rectasMS[(int)MainScreen.fondoEfectos].x - numeroBucle * rectasMS[(int)MainScreen.fondoEfectos].width - (numeroBucle * 8), rectasMS[(int)MainScreen.fondoEfectos].y + numeroDesplazarEfecto, rectasMS[(int)MainScreen.fondoEfectos].width, rectasMS[(int)MainScreen.fondoEfectos].height);
									Rect imageRectaHabilidades = new Rect(rectaFinalHabilidades.x + 1, rectaFinalHabilidades.y + 1, rectaFinalHabilidades.width - 2, rectaFinalHabilidades.height - 2);

									//Pintamos el efecto
									GUI.DrawTexture(imageRectaHabilidades, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_fondoEfectos));
									GUI.DrawTexture(imageRectaHabilidades, charEffects.effects[i].image);
									GUI.DrawTexture(rectaFinalHabilidades, marcoEfecto);
									GUI.Label(imageRectaHabilidades, duracionEfecto.ToString("0"), "LetreroEfectos");
								}
								countEfectosActivos ++;
							}
							//Ponemos la opacidad normal
							GUI.color = new Color(1f, 1f, 1f, 1f);
						}
					}

					//Pintamos los efectos del enemigo si es que tiene
					if(basicAtack.objetivo != null)
					{
						// The target's effects are read through its CharInvo's mainPlayer. They
						// sit in one row going right with a 2 px gap, and only the first seven
						// active ones are drawn.
						CharEffects objetivoEffects = basicAtack.objetivo.GetComponent<CharInvo>().mainPlayer.GetComponent<CharEffects>();
						int contadorEfectosEnemigo = 0;
						// Buscamos los efectos malos o no
						for(int i = 0; i<objetivoEffects.effects.Length; i++)
						{
							if(objetivoEffects.effects[i] != null)
							{
								if(objetivoEffects.effects[i].activado)
								{
									//Declaramos el marco interior del cuadrado de efecto
									Texture2D marcoEfecto = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_miniMarco);

									if(objetivoEffects.effects[i].emisorEfecto == EffectsControl.Effects.emisoresEfecto.perjuicio)
									{
										marcoEfecto = MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_miniMarcoEnemigo);
									}
									//Solo pintamos 7 efectos máximo
									if(contadorEfectosEnemigo < 7)
									{
										Rect rectaFinalHabilidadesEnemigo = new Rect(rectasMS[(int)MainScreen.fondoEfectosEnemigo].x + (contadorEfectosEnemigo * rectasMS[(int)MainScreen.fondoEfectosEnemigo].width) + (contadorEfectosEnemigo * 2), rectasMS[(int)MainScreen.fondoEfectosEnemigo].y, rectasMS[(int)MainScreen.fondoEfectosEnemigo].width, rectasMS[(int)MainScreen.fondoEfectosEnemigo].height);
										Rect imageRectaHabilidadesEnemigo = new Rect(rectaFinalHabilidadesEnemigo.x + 1, rectaFinalHabilidadesEnemigo.y + 1, rectaFinalHabilidadesEnemigo.width - 2, rectaFinalHabilidadesEnemigo.height - 2);

										//Pintamos el efecto
										GUI.DrawTexture(imageRectaHabilidadesEnemigo, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_fondoEfectoEnemigo));
										GUI.DrawTexture(imageRectaHabilidadesEnemigo, objetivoEffects.effects[i].image);
										GUI.DrawTexture(rectaFinalHabilidadesEnemigo, marcoEfecto);

										contadorEfectosEnemigo ++;
									}
								}
							}
						}
					}

					
					//Pintamos los marcos de los menús
					GUI.DrawTexture(rectasMS[(int)MainScreen.marcoMapa], MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_MarcoMapa));

					// The left third of the stats background opens the player window, except in
					// scenes whose name contains PVP.
					if(GUI.Button(new Rect(rectasMS[(int)MainScreen.statsBackground].x, rectasMS[(int)MainScreen.statsBackground].y, rectasMS[(int)MainScreen.statsBackground].width/3, rectasMS[(int)MainScreen.statsBackground].height), "", ConfiguracionGeneral.instance.estiloEnBlanco) &&
					   !Application.loadedLevelName.Contains("PVP"))
					{
						GUIController.playerWindow.ActiveMenu();
					}
					
					GUI.DrawTexture(rectasMS[(int)MainScreen.opciones], MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_Options));
					
					// The options frame is split into three stacked button bands: options at the
					// top, the more menu in the middle (also opened by Escape, except in PVP and
					// PVE scenes), and missions at the bottom (not in PVP scenes).
					if(GUI.Button(new Rect(rectasMS[(int)MainScreen.opciones].x, rectasMS[(int)MainScreen.opciones].y+20, rectasMS[(int)MainScreen.opciones].width, (rectasMS[(int)MainScreen.opciones].height/3)-20), "", ConfiguracionGeneral.instance.estiloEnBlanco))
					{
						SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 0.75f);
						GUIController.options.ActiveMenu();
					}
					if(GUI.Button(new Rect(rectasMS[(int)MainScreen.opciones].x, rectasMS[(int)MainScreen.opciones].y + (rectasMS[(int)MainScreen.opciones].height/3), rectasMS[(int)MainScreen.opciones].width, (rectasMS[(int)MainScreen.opciones].height/3)-20), "", ConfiguracionGeneral.instance.estiloEnBlanco) || 
					   Input.GetKeyDown(KeyCode.Escape))
					{
						if(!Application.loadedLevelName.Contains("PVP") &&
						   !Application.loadedLevelName.Contains("PVE"))
						{
							SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 0.75f);
							GUIController.moreMenu.ActiveMenu();
						}
					}
					if(GUI.Button(new Rect(rectasMS[(int)MainScreen.opciones].x, rectasMS[(int)MainScreen.opciones].y+(rectasMS[(int)MainScreen.opciones].height/3)*2-20, rectasMS[(int)MainScreen.opciones].width, (rectasMS[(int)MainScreen.opciones].height/3)-20), "", ConfiguracionGeneral.instance.estiloEnBlanco) &&
					   !Application.loadedLevelName.Contains("PVP"))
					{
						GUIController.missions.ActiveMenu();
					}
					//Pintamos los datos de la vida del objetivo
					if(basicAtack.objetivo != null)
					{
						// The target's health bar is drawn after the menu buttons, using the
						// CharSpec taken from the target's CharInvo.
						BarraVidaObjetivo(basicAtack.objetivo.GetComponent<CharInvo>().charSpec);
					}
					//Pintamos el cuadro de mapa no disponible en caso de ser pvp
					if(Application.loadedLevelName.Contains("PVP"))
					{
						GUI.DrawTexture(rectasMS[(int)MainScreen.marcoMapa], MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.miniMapaNotavaiable));
					}

					//Pintamos mapa
					if(GUI.Button(rectasMS[(int)MainScreen.marcoMapa].SumarRectas(new Rect(45f, 25f, -60f, -60f)), "", ConfiguracionGeneral.instance.estiloEnBlanco) &&
					   !Application.loadedLevelName.Contains("PVP") &&
					   !Application.loadedLevelName.Contains("PVE"))
					{
						GUIController.miniMapaWindow.ActiveMenu();
						
						//Reseteamos el hotcontrol
						GUIUtility.hotControl = 0;
					}
					
					//Bloqueamos el touch en el lado derecho de la pantalla
					if(GUI.Button(new Rect(rectasMS[(int)MainScreen.fondoHabilidades].x + (0 * rectasMS[(int)MainScreen.fondoHabilidades].width), rectasMS[(int)MainScreen.fondoHabilidades].y, rectasMS[(int)MainScreen.fondoHabilidades].width + (3 * rectasMS[(int)MainScreen.fondoHabilidades].width) + 60, rectasMS[(int)MainScreen.fondoHabilidades].height), "", ConfiguracionGeneral.instance.estiloEnBlanco))
					{
						GUIUtility.hotControl = 0;
					}

					// Only beta testers and super users see this button, and pressing it just
					// releases hotControl.
					if((PlayerController.instance.betaTester || PlayerController.instance.superUser) && GUI.Button(rectasMS[(int)MainScreen.betaButton], MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.mi_beta), ConfiguracionGeneral.instance.estiloEnBlanco))
					{
						GUIUtility.hotControl = 0;
					}

					//Nos ponemos los notifiers por delante de estos
					float desplazamientoNotificaciones = 0;

					//Pintamos la cola d espera del PVP
					if(GUIController.arenaWindow.esperandoPartida)
					{
						//Sacamos el tiempo que llevamos en espera
						TimeSpan timespanTimePVP = TimeSpan.FromSeconds(contadorEsperaPVP);
						//Pintamos la cola
						GUI.DrawTexture(topNotifycationsRect, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.matchShow));
						// Shows the Photon room's player count and capacity with the wait time as
						// minutes and two-digit seconds. For example, 95 s reads "1:35".
						GUI.Label(topNotifycationsRect, "(" + PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers + ") Arena: " + timespanTimePVP.Minutes + ":" + timespanTimePVP.Seconds.ToString("00"), "QueueInterfazTop");
						//Aumentamos los pixeles de los notifiers para que se pongan por debajo de la cola
						desplazamientoNotificaciones += 75f;
						
						contadorEsperaPVP += 1f * Time.deltaTime;
						
						if(GUI.Button(topNotifycationsRect, "", ConfiguracionGeneral.instance.estiloEnBlanco))
						{
							GUIController.arenaWindow.ActiveMenu();
						}
					}
					else if(!GUIController.arenaWindow.esperandoPartida)
					{
						contadorEsperaPVP = 0f;
					}
					
					//Pintamos la cola d espera del PVE
					if(GUIController.dungeonWindow.esperandoPartida || Application.loadedLevelName.Contains("PVE"))
					{
						//Sacamos el tiempo que llevamos en espera
						TimeSpan timespanTimePVE = TimeSpan.FromSeconds(contadorEsperaPVE);
						//Pintamos la cola
						Rect rectaColaPVE = topNotifycationsRect.SumarRectas(new Rect(0f, desplazamientoNotificaciones, 0f, 0f));
						GUI.DrawTexture(rectaColaPVE, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.matchShow));
						GUI.Label(rectaColaPVE, "(" + PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers + ") Dung.: " + timespanTimePVE.Minutes + ":" + timespanTimePVE.Seconds.ToString("00"), "QueueInterfazTop");
						
						contadorEsperaPVE += 1f * Time.deltaTime;
						
						if(GUI.Button(rectaColaPVE, "", ConfiguracionGeneral.instance.estiloEnBlanco))
						{
							GUIController.dungeonWindow.ActiveMenu();
						}
					}
					else if(!GUIController.dungeonWindow.esperandoPartida)
					{
						contadorEsperaPVE = 0f;
					}


					// Inside a PVE scene, an exit button below the banners asks for confirmation,
					// and the confirm callback is the method name ExitDungeon.
					if(Application.loadedLevelName.Contains("PVE"))
					{
						desplazamientoNotificaciones += 55f;
						Rect rectaSalirMazmorra = topNotifycationsRect.SumarRectas(new Rect(50f, desplazamientoNotificaciones, -50f, -15f));
						
						GUI.DrawTexture(rectaSalirMazmorra, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.exitDungeon));
						
						if(GUI.Button(rectaSalirMazmorra, "", ConfiguracionGeneral.instance.estiloEnBlanco))
						{
							notifyWindow.GenerarNotificacion("Are you sure you want to exit? You can not re-enter", this.gameObject, "ExitDungeon", null, NotifyWindow.WindowType.confirmAlert);
						}
					}
				}
				else {
					// Any player not flagged playerEsencial gets no HUD: this object is destroyed
					// the first time it would be drawn.
					Destroy(this.gameObject);
				}
			}
		}
	}

	public void ExitDungeon()
	{
		// Loads the player's saved scene position and then disconnects from Photon, at most once
		// for this HUD.
		if(!disconnectedFromGame)
		{
			disconnectedFromGame = true;
			LoadingScreen.LoadLevel(PlayerController.instance.GetPlayerScenePosition());
			PhotonNetwork.Disconnect();
		}
	}

	//Ejecuta cada habilidad
	private void EjecutarHabilidad(int i)
	{
		//Comprovamos si hay los requisitos necesarios para empezar a ejecutar la habilidad
		if(!(basicAtack.objetivoAmistoso && !charSpec.habilidades[i].habilidadBeneficiosa))
		{
			// Abilities flagged noEncadena continue only while charSpec.HabilidadesActivas()
			// returns true.
			if(!charSpec.habilidades[i].noEncadena || charSpec.HabilidadesActivas())
			{	//Si la habilidad requiere objetivo y hay objetivo podremos ejecutarla bien
				// Passes unless the ability needs a target and either there is none, or it also
				// needs melee and the target is out of melee range.
				if(!(charSpec.habilidades[i].requiereObjetivo && (basicAtack.objetivo == null || (charSpec.habilidades[i].requiereMelee && !basicAtack.IsInMeleeRangeOf(basicAtack.objetivo.transform)))))
				{
					if(charSpec.habilidades[i].casteo == CharSpec.Habilidades.Casteos.instantaneo)
					{
						bool dentroRango = false;
						
						// The range test measures from the parent's transform to the target with
						// the ability's own rangoHabilidad.
						if(basicAtack.objetivo != null && EnemySpells.IsInMeleeRangeOf(this.transform.parent.gameObject.transform, basicAtack.objetivo.transform, charSpec.habilidades[i].rangoHabilidad))
						{
							dentroRango = true;
						}
						
						// An instant ability fires when the target is in range, when its range is
						// 0 (no limit), or when it is beneficial and there is no target, in which
						// case it is self-cast.
						if(dentroRango || charSpec.habilidades[i].rangoHabilidad == 0 || (charSpec.habilidades[i].habilidadBeneficiosa && basicAtack.objetivo == null))
						{
							// The cost is charged first, and the ability's coroutine runs by name
							// on the EnemySpells component, with the main player as its argument,
							// only if CosteHabilidad succeeds.
							if(charSpec.CosteHabilidad(charSpec.habilidades[i].costeHabilidad))
							{
								habilidadesMethods.StartCoroutine(charSpec.habilidades[i].metodoAccion, charInvo.mainPlayer);
							}
							
							// Cooldown starts whether or not the cost was paid.
							charSpec.habilidades[i].enReespawn = true;
							
						}
						else {
							voiceControl.PlayVoice(VoiceControl.VoiceSound.no_range_spell, 0.8f, 100f);
						}
					}
					else if(charSpec.habilidades[i].casteo == CharSpec.Habilidades.Casteos.objetivo)
					{
						//Activamos la habilidad deseada
						if(habilidadActiva != i)
						{
							habilidadActiva = i;
							
							//Activamos el simulador del radio de habilidad
							spellArea.transform.localScale = new Vector3(charSpec.habilidades[habilidadActiva].rangoHabilidad,1,charSpec.habilidades[habilidadActiva].rangoHabilidad);
							spellArea.GetComponent<MeshRenderer>().enabled = true;
						}
						else //Ponemos habilidad activa a -1 para cancelar la habilidad
						{
							habilidadActiva = -1;
							
							//Desactivamos el simulador del radio de habilidad
							spellArea.GetComponent<MeshRenderer>().enabled = false;
						}
					}
				}
				else
				{
					voiceControl.PlayVoice(VoiceControl.VoiceSound.objetivo_valido, 0.8f, 100f);
				}
			}
			else
			{
				voiceControl.PlayVoice(VoiceControl.VoiceSound.otra_habilidad_activa, 0.8f, 100f);
			}
		}
		else
		{
			voiceControl.PlayVoice(VoiceControl.VoiceSound.otra_habilidad_activa, 0.8f, 100f);
		}
	}

	bool HabilidadMana(int i)
	{
		// Returns true when the ability cannot be afforded. It returns false if any resource the
		// character has, meaning a positive maximum, holds strictly more than the cost. For
		// example, 50 mana against a cost of 50 returns true, and a character with no resource
		// always returns true.
		if(charSpec.mana > 0f && charSpec.manaActual > charSpec.habilidades[i].costeHabilidad)
		{
			return false;
		}
		if(charSpec.energia > 0f && charSpec.energiaActual > charSpec.habilidades[i].costeHabilidad)
		{
			return false;
		}
		if(charSpec.furia > 0f && charSpec.furiaActual > charSpec.habilidades[i].costeHabilidad)
		{
			return false;
		}
		return true;
	}

	//Generar efecto
	void GenerarEfecto(GameObject objetivo, int efecto)
	{
		if(GameLogic.connected)
		{
			// Online, the effect is sent to every client as one dash-joined string of effect
			// number, player level, attack, spell power and critical strike, such as
			// "3-12-40-25-5", by RPC through the target's PhotonView.
			string efectoString = efecto + "-" + PlayerController.instance.GetPlayerLevel() + "-" + charSpec.ataque + "-" + charSpec.poderHechizos + "-" + charSpec.golpeCritico;
			objetivo.GetComponent<PhotonView>().RPC("GenerarEfecto", PhotonTargets.All, efectoString);
		}
		else
		{
			// Offline, the effect definition from effectsControl is applied straight to the
			// target's CharEffects with the same stats.
			objetivo.GetComponent<CharInvo>().mainPlayer.GetComponent<CharEffects>().GenerarEfecto(effectsControl.effects[efecto], PlayerController.instance.GetPlayerLevel(), charSpec.ataque, charSpec.poderHechizos, charSpec.golpeCritico);
		}
	}

	private void CambiarConfiguracionCamara()
	{
		// PVP scenes have no minimap, so its camera object is destroyed.
		if(Application.loadedLevelName.Contains("PVP"))
		{
			Destroy(GameObject.Find("MiniMapa"));
		}
		else
		{
			Camera camaraMiniMapa = GameObject.Find("MiniMapa").GetComponent<Camera>();
			// Above the lowest quality, the camera is perspective and renders the Terrain and
			// Decoracion layers but not the MiniMapa layer. At the lowest quality, it becomes
			// orthographic at size 30 and renders only the MiniMapa layer. The |= and &= ~
			// operations add or remove one layer bit while keeping the rest of the mask.
			if(Options.qualityLevel > 0)
			{
				camaraMiniMapa.orthographic = false;
				camaraMiniMapa.cullingMask |= 1 << LayerMask.NameToLayer("Terrain");
				camaraMiniMapa.cullingMask |= 1 << LayerMask.NameToLayer("Decoracion");
				camaraMiniMapa.cullingMask &= ~(1 << LayerMask.NameToLayer("MiniMapa"));
			}
			else
			{
				camaraMiniMapa.orthographic = true;
				camaraMiniMapa.orthographicSize = 30f;
				camaraMiniMapa.cullingMask &= ~(1 << LayerMask.NameToLayer("Terrain"));
				camaraMiniMapa.cullingMask &= ~(1 << LayerMask.NameToLayer("Decoracion"));
				camaraMiniMapa.cullingMask |= 1 << LayerMask.NameToLayer("MiniMapa");
			}
			
		}
	}
}
