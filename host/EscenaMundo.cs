// The world scene and the player as the scripts look them up ("MainPlayer" with its model, its GUI
// with every window, its sound and skill holders), plus the scene's own objects. The arena and
// dungeon scenes hold the same player. Each part's inspector values are filled by its own file.
using UnityEngine;

public static partial class Escenas {

	static void Mundo() {
		Base();
		var jugador = Jugador();
		MundoNPC(jugador);
		MundoEnemigos(jugador);
	}

	// The scene objects every playable scene holds.
	static void Base() {
		new GameObject("GameLogic").AddComponent<GameLogic>();
		new GameObject("SceneController").AddComponent<SceneController>();
		new GameObject("ControlEfectos").AddComponent<EffectsControl>().effects = Efectos();
		var camara = new GameObject("Camera");
		camara.AddComponent<Camera>();
		camara.AddComponent<RPG_Camera>();
		camara.AddComponent<SSAOPro>();
		var efectos = new GameObject("EffectsCamera");
		efectos.transform.SetParent(camara.transform, false);
		efectos.AddComponent<EffectsCamera>();
		Hijo(new GameObject("TerrainSliced"), "Slice0").AddComponent<Terrain>();
		BaseCombate();
	}

	/// <summary>The player: root with CharInvo, its model, its GUI with the windows, sound and skills.</summary>
	static GameObject Jugador() {
		var jugador = new GameObject("MainPlayer") { tag = "MainPlayer" };
		jugador.AddComponent<PhotonView>();
		var charInvo = jugador.AddComponent<CharInvo>();

		var modelo = Hijo(jugador, "Modelo");
		modelo.AddComponent<CharSpec>();
		modelo.AddComponent<CharEffects>();
		modelo.AddComponent<AnimationController>();
		modelo.AddComponent<BasicAtack>();

		Hijo(Hijo(jugador, "SoundManager"), "VoiceControl").AddComponent<VoiceControl>();
		Hijo(jugador, "HabilidadesMethods").AddComponent<EnemySpells>();

		var gui = Hijo(jugador, "GUI");
		gui.AddComponent<GUIController>().style = Piel("ventanas");
		var hud = gui.AddComponent<MainInterface>();
		hud.notifyWindow = gui.AddComponent<NotifyWindow>();
		hud.skinGeneral = Piel("hud");
		Hijo(gui, "MenuOpciones").AddComponent<Options>();
		Hijo(gui, "MenuMore").AddComponent<MoreMenu>();
		Hijo(gui, "MenuMissions").AddComponent<Missions>();
		Hijo(gui, "MenuShop").AddComponent<Shop>();
		Hijo(gui, "PlayerWindow").AddComponent<PlayerWindow>();
		Hijo(gui, "MenuArena").AddComponent<ArenaWindow>();
		Hijo(gui, "MenuDungeon").AddComponent<DungeonWindow>();
		Hijo(gui, "MiniMapaWindow").AddComponent<MiniMapaWindow>();
		Hijo(gui, "MenuSpecialShop").AddComponent<Soomla.Store.Example.SpecialShop>();
		hud.recursosInterfaz = Hijo(gui, "Recursos").AddComponent<RecursosInterfaz>();
		Hijo(gui, "SpellArea");
		Hijo(gui, "MiniMapa").AddComponent<Camera>();

		JugadorCombate(jugador, charInvo, modelo);
		VentanasInterfaz(gui);
		VentanasOnline(gui);
		VentanaTiendaHeroes(gui);
		return jugador;
	}

	static GameObject Hijo(GameObject padre, string nombre) {
		var go = new GameObject(nombre);
		go.transform.SetParent(padre.transform, false);
		return go;
	}

	// Each part fills its inspector values in its own file.
	static partial void BaseCombate();
	static EffectsControl.Effects[] Efectos() { var e = new EffectsControl.Effects[0]; EfectosCombate(ref e); return e; }
	static partial void EfectosCombate(ref EffectsControl.Effects[] efectos);
	static partial void JugadorCombate(GameObject jugador, CharInvo charInvo, GameObject modelo);
	static partial void MundoNPC(GameObject jugador);
	static partial void MundoEnemigos(GameObject jugador);
	static partial void VentanasInterfaz(GameObject gui);
	static partial void VentanasOnline(GameObject gui);
	static partial void VentanaTiendaHeroes(GameObject gui);
}
