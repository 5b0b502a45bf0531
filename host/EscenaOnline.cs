// The online part: the arena and dungeon windows' inspector values (on the 1280x720 reference
// screen, inside the standard window at 305,85 490x550) and the online scenes, which hold the same
// player as the world: one arena (PVP), one dungeon (PVE) and the tournament town (ONLINE).
using UnityEngine;

public static partial class Escenas {

	const string EscenaArena = "PVP-Arena";
	const string EscenaMazmorra = "PVE-Mazmorra";

	static void RegistrarOnline() {
		Engine.RegisterScene(EscenaArena, EscenaDePartida);
		Engine.RegisterScene(EscenaMazmorra, EscenaDePartida);
		Engine.RegisterScene("ONLINE-Ciudadela", Torneo);
	}

	// The arena and the dungeon hold the player alone.
	static void EscenaDePartida() {
		Base();
		Jugador();
	}

	// The tournament room of offline mode plays the town, online.
	static void Torneo() {
		Base();
		var j = Jugador();
		MundoNPC(j);
		MundoEnemigos(j);
	}

	static partial void VentanasOnline(GameObject gui) {
		var arena = gui.transform.FindChild("MenuArena").GetComponent<ArenaWindow>();
		arena.title = MainGUIAtlas.AtlasNames.titleArena;
		arena.pestanias = PestaniasOnline("Arenas");
		arena.arenas = new[] {
			new ArenaWindow.Arenas { name = "Eagle", title = "Mystic Eagle", shortDescription = "Two heroes, one peak",
				description = "A duel on the eagle's rock, high above the clouds.", image = ArenaImagesAtlas.AtlasNames.MysticEagle,
				sceneName = EscenaArena, maxJugadores = 2 },
			new ArenaWindow.Arenas { name = "Ruin", title = "Dead Ruin", shortDescription = "Fight among the fallen walls",
				description = "The old fortress of the plains, where duels are fought among the stones.", image = ArenaImagesAtlas.AtlasNames.DeadRuin,
				sceneName = EscenaArena, maxJugadores = 2 },
		};
		arena.rectaShowArenas = new Rect(330f, 225f, 440f, 260f);
		arena.rectaTitleArenas = new Rect(15f, 10f, -30f, -220f);
		arena.rectaMiniDescriptionArenas = new Rect(15f, 50f, -30f, -230f);
		arena.rectaDescriptionArenas = new Rect(15f, 140f, -30f, -150f);
		arena.playersBackgroundRect = new Rect(335f, 270f, 130f, 70f);
		arena.rectaStarPlayerList = new Rect(-10f, -10f, -105f, -45f);
		arena.rectaXPlayesList = new Rect(105f, -10f, -105f, -45f);
		OnlineComun(arena, out arena.rectaTitleOnline, out arena.rectaBitDescriptionOnline, out arena.rectaBAOnline, out arena.rectaDescOnline,
			out arena.estadoOnlineTitleRect, out arena.estadoOnlineDescriptionRect, out arena.buttonRectDisconnect, out arena.rectaButtonSelec,
			out arena.rectaShowArenasEspecial, out arena.itemBackgroundRectSpecial, out arena.iconRectSpecial, out arena.buttonRectSpecial,
			out arena.textRectSpecial);

		var mazmorra = gui.transform.FindChild("MenuDungeon").GetComponent<DungeonWindow>();
		mazmorra.title = MainGUIAtlas.AtlasNames.titleWorldBoss;
		mazmorra.pestanias = PestaniasOnline("Dungeons");
		mazmorra.dungeons = new[] {
			new DungeonWindow.Dungeons { name = "Molten", title = "Molten Core", shortDescription = "From one to twelve heroes",
				description = "The fire lord waits in the heart of the mountain. Bring friends, or go alone.",
				image = ArenaImagesAtlas.AtlasNames.Dungeon_MoltenCore, sceneName = EscenaMazmorra, maxJugadores = 12 },
		};
		mazmorra.rectaShowDungeons = arena.rectaShowArenas;
		mazmorra.rectaTitleDungeons = arena.rectaTitleArenas;
		mazmorra.rectaMiniDescriptionDungeons = arena.rectaMiniDescriptionArenas;
		mazmorra.rectaDescriptionDungeons = arena.rectaDescriptionArenas;
		mazmorra.playersBackgroundRect = arena.playersBackgroundRect;
		mazmorra.rectaStarPlayerList = arena.rectaStarPlayerList;
		mazmorra.rectaXPlayesList = arena.rectaXPlayesList;
		mazmorra.rectDungeonStarted = new Rect(150f, 10f, -165f, -190f);
		OnlineComun(mazmorra, out mazmorra.rectaTitleOnline, out mazmorra.rectaBitDescriptionOnline, out mazmorra.rectaBAOnline, out mazmorra.rectaDescOnline,
			out mazmorra.estadoOnlineTitleRect, out mazmorra.estadoOnlineDescriptionRect, out mazmorra.buttonRectDisconnect, out mazmorra.rectaButtonSelec,
			out mazmorra.rectaShowArenasEspecial, out mazmorra.itemBackgroundRectSpecial, out mazmorra.iconRectSpecial, out mazmorra.buttonRectSpecial,
			out mazmorra.textRectSpecial);
	}

	// Both windows: the list, online and options tabs, each id its position.
	static Windows.Pestanias[] PestaniasOnline(string lista) {
		return new[] {
			new Windows.Pestanias { name = lista, idPestania = 0 },
			new Windows.Pestanias { name = "Online", idPestania = 1 },
			new Windows.Pestanias { name = "Options", idPestania = 2 },
		};
	}

	// The online tab's layout, the same in both windows: the three buttons (random, create, find)
	// in a row, the state texts above them, the disconnect button at the bottom right and the
	// select button at the bottom left; the room list shows two cards side by side.
	static void OnlineComun(Windows ventana, out Rect titulo, out Rect subtitulo, out Rect botones, out Rect descripcion,
		out Rect estadoTitulo, out Rect estadoDescripcion, out Rect desconectar, out Rect seleccionar,
		out Rect tituloLista, out Rect tarjeta, out Rect icono, out Rect jugar, out Rect texto) {
		titulo = new Rect(330f, 230f, 440f, 40f);
		subtitulo = new Rect(330f, 275f, 440f, 50f);
		botones = new Rect(490f, 345f, 120f, 60f);
		descripcion = new Rect(330f, 430f, 440f, 70f);
		estadoTitulo = new Rect(330f, 250f, 440f, 40f);
		estadoDescripcion = new Rect(330f, 340f, 440f, 50f);
		desconectar = new Rect(610f, 510f, 160f, 45f);
		seleccionar = new Rect(330f, 510f, 160f, 45f);
		tituloLista = new Rect(330f, 220f, 440f, 30f);
		tarjeta = new Rect(330f, 255f, 215f, 245f);
		icono = new Rect(10f, 10f, -20f, -125f);
		jugar = new Rect(60f, 190f, -120f, -200f);
		texto = new Rect(10f, 135f, -20f, -195f);
	}
}
