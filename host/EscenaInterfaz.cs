// The world scene's HUD and menu windows (their inspector values on the 1280x720 reference screen)
// and the NPC that opens the shop and the missions. The HUD sits at the screen's edges and the
// windows in the middle, so no HUD button lies under a window's buttons.
using UnityEngine;

public static partial class Escenas {

	static partial void VentanasInterfaz(GameObject gui) {
		var atlas = MainGUIAtlas.instance;

		// The spell range marker is a flat mesh, shown while a targeted skill waits for its target.
		gui.transform.FindChild("SpellArea").gameObject.AddComponent<MeshRenderer>().enabled = false;

		// rectasMS must be allocated before any Hud call below, because Hud writes into it by
		// index. Every HUD rect here is in pixels of the 1280x720 reference screen.
		var hud = gui.GetComponent<MainInterface>();
		hud.teclasAcciones = new[] { KeyCode.Q, KeyCode.W, KeyCode.E, KeyCode.R };
		// One slot per MainScreen value, so every part has an entry; parts never passed to Hud
		// keep a zero Rect. Indexing by (int)part assumes the enum's values run from 0 without
		// gaps.
		hud.rectasMS = new Rect[System.Enum.GetValues(typeof(MainInterface.MainScreen)).Length];
		// The background and the empty bars share one rect. The bars inside it span x 150 to 390,
		// which stays within the background's 10 to 410.
		Hud(hud, MainInterface.MainScreen.emptyBars, 10, 10, 400, 110);
		Hud(hud, MainInterface.MainScreen.statsBackground, 10, 10, 400, 110);
		// Life and shield draw over the same rect, and mana, energy and fury share the one at y
		// 62, so the bars overlap rather than stack.
		Hud(hud, MainInterface.MainScreen.liveBar, 150, 30, 240, 22);
		Hud(hud, MainInterface.MainScreen.shieldBar, 150, 30, 240, 22);
		Hud(hud, MainInterface.MainScreen.manaBar, 150, 62, 240, 16);
		Hud(hud, MainInterface.MainScreen.energyBar, 150, 62, 240, 16);
		Hud(hud, MainInterface.MainScreen.furiaBar, 150, 62, 240, 16);
		// 840 + 70 = 910 and 630 + 70 = 700, so the skill frame sits 20 pixels above the bottom
		// edge.
		Hud(hud, MainInterface.MainScreen.fondoHabilidades, 840, 630, 70, 70);
		Hud(hud, MainInterface.MainScreen.marcoHabilidades, 840, 630, 70, 70);
		// The map frame spans x 1080 to 1270 and y 10 to 200. The options column starts at y 220,
		// and it ends at 430, just above the hero shop button at 440.
		Hud(hud, MainInterface.MainScreen.marcoMapa, 1080, 10, 190, 190);
		Hud(hud, MainInterface.MainScreen.opciones, 1190, 220, 80, 210);
		Hud(hud, MainInterface.MainScreen.fondoEfectos, 442, 130, 40, 40);
		Hud(hud, MainInterface.MainScreen.marcoEfectos, 442, 130, 40, 40);
		Hud(hud, MainInterface.MainScreen.barraObjetivo, 460, 10, 360, 70);
		Hud(hud, MainInterface.MainScreen.barraObjetivoFront, 460, 10, 360, 70);
		// The target health bar starts at x 530, where the 70-wide enemy frame starting at 460
		// ends, and stops at 800, inside the 360-wide target bar that ends at 820.
		Hud(hud, MainInterface.MainScreen.barraObjetivoVida, 530, 35, 270, 20);
		Hud(hud, MainInterface.MainScreen.marcoEnemigo, 460, 10, 70, 70);
		Hud(hud, MainInterface.MainScreen.fondoEfectosEnemigo, 530, 85, 28, 28);
		Hud(hud, MainInterface.MainScreen.betaButton, 420, 15, 30, 30);
		// The warning line ends at 615 + 30 = 645, five pixels above the consumable slot at 650.
		hud.rectaConsumibles = new Rect(20f, 650f, 56f, 56f);
		hud.rectaAvisoMaxConsumibles = new Rect(20f, 615f, 420f, 30f);
		hud.heroShopRect = new Rect(1190f, 440f, 80f, 160f);
		hud.heroShopTexture = atlas.GetTexture(MainGUIAtlas.AtlasNames.heroShop);
		hud.topNotifycationsRect = new Rect(870f, 220f, 300f, 60f);
		hud.numeracionNivelEnemyRect = new Rect(-62f, -12f, -240f, 24f);
		hud.numeracionNivelEnemyRect_Izq = new Rect(-8f, 0f, 0f, 0f);
		hud.numeracionNivelEnemyRect_Der = new Rect(8f, 0f, 0f, 0f);

		// FindChild finds these windows only because Jugador creates every GUI child before it
		// calls this method. A missing child would make GetComponent fail on a null.
		var opciones = gui.transform.FindChild("MenuOpciones").GetComponent<Options>();
		opciones.title = MainGUIAtlas.AtlasNames.titleOptions;
		opciones.pestanias = Pestanias("Camera", "Quality", "Sound", "Game");

		gui.transform.FindChild("MenuMore").GetComponent<MoreMenu>().rectaBakcground = new Rect(340f, 70f, 600f, 540f);

		// Missions and shop share one layout: a grid of 2 x 3 boxes, and a details page with the
		// title at the top left, the action button at the top right, the text and the prizes below.
		var misiones = gui.transform.FindChild("MenuMissions").GetComponent<Missions>();
		misiones.title = MainGUIAtlas.AtlasNames.titleMissions;
		misiones.pestanias = Pestanias("Missions", "Details", "Mission");
		// The window's mission array starts with no entries.
		misiones.missions = new MissionsControl.Missions[0];
		misiones.itemBackgroundRect = new Rect(330f, 235f, 205f, 100f);
		misiones.iconRect = new Rect(10f, 10f, -100f, -20f);
		misiones.buttonRect = new Rect(115f, 55f, -125f, -65f);
		misiones.titleDetailsRect = new Rect(485f, 185f, 275f, 110f);
		misiones.upButtonRect = new Rect(600f, 290f, 150f, 45f);
		misiones.descriptionDetailsRect = new Rect(330f, 345f, 440f, 140f);
		misiones.prizesRect = new Rect(230f, 495f, 100f, 40f);
		misiones.separadorHorizontal = 30f;
		misiones.separadorVertial = 10f;
		misiones.separacionPrizes = 110f;

		var tienda = gui.transform.FindChild("MenuShop").GetComponent<Shop>();
		tienda.title = MainGUIAtlas.AtlasNames.titleShop;
		tienda.pestanias = Pestanias("Shop", "Details", "Sell");
		// Rect is a struct, so these assignments copy the mission values. They must come after the
		// missions are filled, and later edits to misiones do not reach the shop.
		tienda.itemBackgroundRect = misiones.itemBackgroundRect;
		tienda.iconRect = misiones.iconRect;
		tienda.buttonRect = misiones.buttonRect;
		tienda.titleDetailsRect = misiones.titleDetailsRect;
		tienda.upButtonRect = misiones.upButtonRect;
		// This is narrower than the missions' 440. The stats offset of 304 equals this width, and
		// the effect width of 136 makes up the remaining 440 - 304.
		tienda.descriptionDetailsRect = new Rect(330f, 373f, 304f, 112f);
		tienda.rectaPosicionEfectoItem = new Rect(0f, -28f, 136f, -84f);
		tienda.rectaPosicionStatsItem = new Rect(304f, 0f, -168f, 0f);
		tienda.itemDetailsRect = new Rect(210f, -133f, -254f, -62f);
		tienda.prizesRect = misiones.prizesRect;
		tienda.cantidadRect = new Rect(172f, 5f, -180f, -60f);
		tienda.cantidadRectLeft = new Rect(150f, 5f, -180f, -60f);
		tienda.cantidadRectRight = new Rect(175f, 5f, -180f, -60f);
		tienda.moneyRect = new Rect(600f, 182f, 170f, 40f);
		tienda.separadorHorizontal = 30f;
		tienda.separadorVertial = 10f;
		tienda.separacionPrizes = 110f;

		// The player window is wider: the hero's card on the left, the tabs on the right.
		var jugador = gui.transform.FindChild("PlayerWindow").GetComponent<PlayerWindow>();
		// MainGUIAtlas.instance must already exist when this runs, since both this texture and
		// heroShopTexture come from it.
		jugador.mainBackground = atlas.GetTexture(MainGUIAtlas.AtlasNames.WindowStandart_background_0);
		jugador.pestanias = Pestanias("Stats", "Inventory", "Skills", "Armory");
		// The background spans x 200 to 800. The hero card column, x 215 to 385, stays left of the
		// tabs and cells that start at 410.
		jugador.rectaBakcground = new Rect(200f, 90f, 600f, 560f);
		jugador.rectaPestanias = new Rect(410f, 165f, 90f, 40f);
		jugador.rectaWindow = new Rect(340f, 230f, 450f, 300f);
		jugador.rectaPagination = new Rect(520f, 590f, 200f, 45f);
		jugador.rectaCampeonImage = new Rect(215f, 110f, 170f, 200f);
		// The name, level, coins and experience rows step down by 35 with a height of 30, leaving
		// a 5 pixel gap between rows.
		jugador.rectaUsername = new Rect(215f, 315f, 170f, 30f);
		jugador.rectaLevel = new Rect(215f, 350f, 170f, 30f);
		jugador.rectaCoins = new Rect(215f, 385f, 170f, 30f);
		jugador.rectaExp = new Rect(215f, 420f, 170f, 30f);
		jugador.buttonChangeChampion = new Rect(215f, 470f, 170f, 45f);
		jugador.boostsRect = new Rect(215f, 540f, 45f, 45f);
		// The inventory cells and the armory background use the same area. The first item box, at
		// 420,240, sits 10 pixels in from its corner.
		jugador.itemCeldas = new Rect(410f, 230f, 380f, 340f);
		jugador.itemBackgroundRect = new Rect(420f, 240f, 64f, 64f);
		jugador.separadorHorizontal = 10f;
		jugador.separadorVertial = 40f;
		jugador.cantidadRect = new Rect(44f, 44f, -49f, -44f);
		jugador.cantidadRectLeft = new Rect(34f, 44f, -49f, -44f);
		jugador.cantidadRectRight = new Rect(49f, 44f, -49f, -44f);
		jugador.titleDetailsRect = new Rect(420f, 240f, 180f, 40f);
		jugador.amountItemRect = new Rect(600f, 240f, 180f, 30f);
		jugador.buttonDetailsRect = new Rect(600f, 280f, 170f, 45f);
		jugador.descriptionDetailsRect = new Rect(420f, 380f, 250f, 120f);
		jugador.itemDetailsRect = new Rect(0f, -60f, -190f, -70f);
		jugador.rectaPosicionEfectoItem = new Rect(70f, -50f, 30f, -92f);
		jugador.rectaPosicionStatsItem = new Rect(250f, 0f, -148f, 0f);
		jugador.imagenHabilidadRect = new Rect(420f, 240f, 80f, 80f);
		jugador.titleHabRect = new Rect(510f, 240f, 260f, 40f);
		jugador.descriptionHabRect = new Rect(420f, 330f, 350f, 150f);
		jugador.costesHabRect = new Rect(640f, 495f, 130f, 30f);
		jugador.armoryBackgroundRect = new Rect(410f, 230f, 380f, 340f);
		// One slot per equipable item type, at index type - 1: helmet, main weapon, second hand,
		// chest and miscellaneous.
		jugador.itemsArmoryRects = new[] {
			new Rect(570f, 240f, 60f, 60f), new Rect(460f, 330f, 60f, 60f), new Rect(680f, 330f, 60f, 60f),
			new Rect(570f, 330f, 60f, 60f), new Rect(570f, 420f, 60f, 60f) };
	}

	/// <summary>
	/// A second call for the same part overwrites the first. A part whose index is past the array's
	/// end throws.
	/// </summary>
	static void Hud(MainInterface hud, MainInterface.MainScreen parte, float x, float y, float ancho, float alto) {
		hud.rectasMS[(int)parte] = new Rect(x, y, ancho, alto);
	}

	// The tabs in order, each id its position.
	static Windows.Pestanias[] Pestanias(params string[] nombres) {
		var pestanias = new Windows.Pestanias[nombres.Length];
		// Ids follow argument order, and no names give an empty array.
		for (int i = 0; i < nombres.Length; i++) pestanias[i] = new Windows.Pestanias { name = nombres[i], idPestania = i };
		return pestanias;
	}

	/// <summary>The merchant: a roaming NPC (as Options drives them) with a shop and three missions.</summary>
	static partial void MundoNPC(GameObject jugador) {
		// Only the name is set; the object gets no components and no reference to it is kept.
		new GameObject("Waypoint Manager");
		// The merchant is a child of a new NPCS_Dinamicos root at the origin, so its world
		// position equals the one set next.
		var npc = Hijo(new GameObject("NPCS_Dinamicos"), "Merchant");
		npc.transform.position = new Vector3(6f, 0f, 4f);
		npc.AddComponent<NavMeshAgent>();
		npc.AddComponent<SWS.navMove>();
		npc.AddComponent<NPCPatchEvents>();
		var conversacion = npc.AddComponent<NPCController>();
		conversacion.nombreNPC = "Merchant";
		conversacion.textoConversacion = "Welcome to the Citadel, traveller. I sell supplies and I have work for brave heroes.";
		// The shop and mission lists are item and mission ids as given, passed on to NPCController
		// unchanged; the jugador parameter is not read here.
		conversacion.itemsTienda = new[] { 0, 1, 2, 3, 5 };
		conversacion.misionesNPC = new[] { 0, 1, 2 };
	}
}
