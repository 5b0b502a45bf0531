// The login scene: the managers that live for the whole game (made once, kept across scenes) and
// the scene's own start (UpdaterBD, MenuLogin, HeroeSelection).
using System;
using UnityEngine;

public static partial class Escenas {

	static void Login() {
		// Sistema runs first so the kept managers exist before the scene's own components are
		// added. On later loads it returns at once.
		Sistema();
		var login = new GameObject("Login");
		// UpdaterBD, MenuLogin and HeroeSelection share the single Login object, each with its own
		// background texture and skin.
		var updater = login.AddComponent<UpdaterBD>();
		updater.backgroundImage = new Texture2D("fondoCarga");
		updater.skin = Piel("carga");
		var menu = login.AddComponent<MenuLogin>();
		menu.backgroundImage = new Texture2D("fondoLogin");
		menu.skin = Piel("login");
		var seleccion = login.AddComponent<HeroeSelection>();
		seleccion.backgroundImage = new Texture2D("fondoSeleccion");
		seleccion.skin = Piel("seleccion");
	}

	/// <summary>A skin whose first custom style is the title style the loaders use.</summary>
	public static GUISkin Piel(string nombre) {
		// Every call builds a new skin, so two calls with the same name give separate objects.
		// Callers share a skin only by passing the same variable, as Sistema does with
		// pielGeneral.
		return new GUISkin { name = nombre, customStyles = new[] { new GUIStyle("titulo"), new GUIStyle("effectCampeonWindow") } };
	}

	// Atlas entries in enum order, each named after its image.
	static T[] Atlas<T>(Type nombres, Func<string, T> nueva) {
		// Enum.GetNames lists names by their underlying value, so with default numbering, entry i
		// belongs to the member whose value is i.
		return Array.ConvertAll(Enum.GetNames(nombres), n => nueva(n));
	}

	// Made once, when the first login scene loads; later loads find them kept.
	static GameObject Persistente(string nombre) {
		var go = new GameObject(nombre);
		UnityEngine.Object.DontDestroyOnLoad(go);
		return go;
	}

	static void Sistema() {
		// Everything below depends on this single lookup. If an active ControlBD exists, nothing
		// is built again.
		if (GameObject.Find("ControlBD") != null) return;

		var bd = Persistente("ControlBD");
		bd.AddComponent<ControlBD>();
		bd.AddComponent<InternetConexion>();
		bd.AddComponent<PlayerController>();
		bd.AddComponent<InitialData>();
		bd.AddComponent<EmailNotify>();
		bd.AddComponent<OfferServerInfo>();

		Persistente("ConfiguracionGeneral").AddComponent<ConfiguracionGeneral>();
		Persistente("HerramientasSistema").AddComponent<HerramientasSistema>();
		Persistente("Traductor").AddComponent<Traductor>();
		Persistente("NotifyManager").AddComponent<TTN.NotifyManager>();
		Persistente("NotifyControl").AddComponent<NotifyControl>();

		// One general skin is shared by GUIControllerInGame, MainGUIAtlas and LoadingScreen.
		var pielGeneral = Piel("general");
		var interfaz = Persistente("GUIControllerInGame");
		var gcig = interfaz.AddComponent<GUIControllerInGame>();
		gcig.skinGeneral = pielGeneral;
		gcig.skinNetwork = Piel("red");
		interfaz.AddComponent<LootNotify>();

		var mainAtlas = Persistente("MainGUIAtlas").AddComponent<MainGUIAtlas>();
		mainAtlas.atlasName = "MainGUI";
		mainAtlas.skinToConvert = pielGeneral;
		mainAtlas.skinPhotonToConvert = Piel("photon");
		mainAtlas.TTNotify = Piel("notificaciones");
		mainAtlas.cursorImage = new Texture2D("cursor");
		mainAtlas.atlas = Atlas(typeof(MainGUIAtlas.AtlasNames), n => new MainGUIAtlas.AtlasImages { imageName = n });
		var advAtlas = Persistente("AdvancedGUIAtlas").AddComponent<AdvancedGUIAtlas>();
		advAtlas.atlasName = "AdvancedGUI";
		advAtlas.atlas = Atlas(typeof(AdvancedGUIAtlas.AtlasNames), n => new AdvancedGUIAtlas.AtlasImages { imageName = n });
		var arenaAtlas = Persistente("ArenaImagesAtlas").AddComponent<ArenaImagesAtlas>();
		arenaAtlas.atlasName = "ArenaImages";
		arenaAtlas.atlas = Atlas(typeof(ArenaImagesAtlas.AtlasNames), n => new ArenaImagesAtlas.AtlasImages { imageName = n });
		var loadAtlas = Persistente("LoadingImagesAtlas").AddComponent<LoadingImagesAtlas>();
		loadAtlas.atlasName = "LoadingImages";
		loadAtlas.atlas = Atlas(typeof(LoadingImagesAtlas.AtlasNames), n => new LoadingImagesAtlas.AtlasImages { imageName = n });

		var carga = Persistente("LoadingScreen").AddComponent<LoadingScreen>();
		carga.backgroundImg = new Texture2D("fondoPantallaCarga");
		carga.frontImg = new Texture2D("marcoPantallaCarga");
		// Every LoadingImagesAtlas value is offered to the loading screen, in enum order.
		carga.loadingScreenImg = (LoadingImagesAtlas.AtlasNames[])Enum.GetValues(typeof(LoadingImagesAtlas.AtlasNames));
		carga.loadingScreenRect = new Rect(240f, 100f, 800f, 450f);
		carga.style = pielGeneral;
		carga.mainText = new[] { "Explore the Citadel and its surroundings", "Join an arena to fight other heroes", "Dungeons are harder with fewer friends" };
		carga.loadingText = new[] { "Loading...", "Building your world...", "Almost there..." };
		carga.mainTextRect = new Rect(140f, 580f, 1000f, 50f);
		carga.loadingTextRect = new Rect(140f, 640f, 1000f, 40f);

		Persistente("ItemsControl").AddComponent<ItemsControl>().items = Objetos();

		var heroes = Persistente("Heroes").AddComponent<Heroes>();
		// The Warrior is hero 0 and the Necromancer hero 1. JugadorCombate tests heroeSeleccionado
		// for 1 to pick the Necromancer's values.
		heroes.heroes = new[] {
			Heroe("Warrior", "A fighter who stands in the front line.",
				Modelo("Classic", AdvancedGUIAtlas.AtlasNames.ci_warrior, 0), Modelo("Elite", AdvancedGUIAtlas.AtlasNames.ci_warriorElite, 120)),
			Heroe("Necromancer", "Calls the dead and the fire from the sky.",
				Modelo("Classic", AdvancedGUIAtlas.AtlasNames.ci_necromancer, 200), Modelo("White", AdvancedGUIAtlas.AtlasNames.ci_necromancerWhite, 150)),
		};

		var misiones = Persistente("MissionsControl").AddComponent<MissionsControl>();
		// Ids equal positions. Mission 0 rewards item 0 (Health Potion), mission 2 rewards item 1
		// (Mana Potion), and mission 1 gives no item. The missions are level 1, 1 and 20, asking
		// for 2, 1 and 10 ears.
		misiones.missions = new[] {
			Mision(0, "Clean the fields", "Fields", "Bring two goblin ears from the fields.", 1, 2, 50, 40, 0),
			Mision(1, "Healing supplies", "Supplies", "The healer needs a goblin ear for her salves.", 1, 1, 30, 20),
			Mision(2, "Veteran hunt", "Veterans", "Bring ten goblin ears.", 20, 10, 400, 300, 1),
		};

		var enemigos = Persistente("EnemiesControl").AddComponent<EnemiesControl>();
		// The Goblin is entry 0, the idEnemigo the goblin's CharSpec carries. Its loot lists item
		// 4 (the ear) at 60 and item 0 (Health Potion) at 50.
		enemigos.enemies = new[] {
			new EnemiesControl.Enemies { name = "Goblin", coinsLoot = 5f, expLoot = 10f, itemsLoot = new[] {
				new EnemiesControl.Enemies.ItemsLoot { idItem = 4, porcentajeLoot = 60f },
				new EnemiesControl.Enemies.ItemsLoot { idItem = 0, porcentajeLoot = 50f } } },
		};
	}

	static Heroes.Heroe Heroe(string nombre, string descripcion, params Heroes.Heroe.HeroesModelos[] modelos) {
		return new Heroes.Heroe { name = nombre, description = descripcion, heroesModelos = modelos };
	}

	static Heroes.Heroe.HeroesModelos Modelo(string nombre, AdvancedGUIAtlas.AtlasNames imagen, int coste) {
		// The long description is the sub-name plus " look.", as in "Classic look.".
		return new Heroes.Heroe.HeroesModelos { subName = nombre, longDescription = nombre + " look.", bigImage = imagen, costeHeroeCoins = coste };
	}

	// Every mission is to bring goblin ears (item 4), the item only missions use.
	static MissionsControl.Missions Mision(int id, string titulo, string corto, string descripcion,
		int nivel, int cantidad, int monedas, int experiencia, params int[] premios) {
		// Every mission is of type getItem and ends with the same closing line. When no premios
		// are given, params makes idItemsWin an empty array, not null.
		return new MissionsControl.Missions {
			idUnico = id, mission_type = MissionsControl.Missions.missionType.getItem, missionTitle = titulo, shortMissionTitle = corto, missionDescription = descripcion,
			missionFinalComment = "Well done!", nivelMision = nivel, numToComplete = cantidad, coins = monedas, experiencia = experiencia, idItemsWin = premios
		};
	}

	/// <summary>The item catalogue; each item's index is its id, as ItemsControl reads the server rows.</summary>
	static ItemsControl.Items[] Objetos() {
		var items = new[] {
			Objeto("Health Potion", "Potion", "Restores life over a few seconds.", ItemsControl.Items.ItemType.consumible, 50, 1, 10, "potionHealth", true, 0),
			Objeto("Mana Potion", "Mana", "Restores mana.", ItemsControl.Items.ItemType.consumible, 40, 1, 10, "potionMana", true, 1),
			Objeto("Iron Helmet", "Helmet", "A plain iron helmet.", ItemsControl.Items.ItemType.casco, 300, 1, 1, "helmetIron", false, -1),
			Objeto("Long Sword", "Sword", "A sharp long sword.", ItemsControl.Items.ItemType.armaPrincipal, 500, 3, 1, "swordLong", false, -1),
			Objeto("Goblin Ear", "Ear", "Proof of a goblin hunt.", ItemsControl.Items.ItemType.miscelaneo, 10, 1, 20, "goblinEar", false, -1, 0, 1, 2),
			Objeto("Leather Cap", "Cap", "A light leather cap.", ItemsControl.Items.ItemType.casco, 120, 1, 1, "capLeather", false, -1),
		};
		// Equipment stats are set here because Objeto has no parameters for them. The indices 2, 3
		// and 5 must be updated if the helmet, sword or cap entries move.
		items[2].itemEquipable = true; items[2].armadura = 15f; items[2].vida = 50f;
		items[3].itemEquipable = true; items[3].ataque = 12f; items[3].golpeCritico = 5f;
		items[5].itemEquipable = true; items[5].armadura = 6f;
		// Ids are overwritten with positions after all entries exist, so an item's id always
		// follows its place in the array.
		for (int i = 0; i < items.Length; i++) items[i].idUnico = i;
		return items;
	}

	static ItemsControl.Items Objeto(string titulo, string corto, string descripcion, ItemsControl.Items.ItemType tipo, int precio, int nivel,
		int maximo, string imagen, bool conEfecto, int efecto, params int[] misiones) {
		// effectNumber is clamped at 0, so an item passed efecto -1, such as the Iron Helmet, gets
		// 0 while objetoConEfecto stays false. The title and description each fill two fields,
		// every item can be sold, and reespawnItem is 2.
		return new ItemsControl.Items {
			name = titulo, description = descripcion, itemTitle = titulo, itemShortTitle = corto, itemDescription = descripcion, itemType = tipo,
			itemPrice = precio, nivelItem = nivel, maxCantidad = maximo, itemImageName = imagen, sePuedeVender = true,
			objetoConEfecto = conEfecto, effectNumber = Math.Max(efecto, 0), asignedMissions = misiones, reespawnItem = 2f
		};
	}
}
