using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Arenas and dungeons through the Photon stand-in: the windows opened from the More menu, their
/// rooms, the start of a match and the way back from the online scenes.
/// </summary>
public class OnlineTests {

	[Fact]
	public void LaArenaAlAzarCreaUnaSalaPvpQueEsperaAlSegundoYDesconectarVuelveAlInicio() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		AbrirDesdeMas(0);
		Assert.True(Partida.EnPantalla("Mystic Eagle"));
		PaginaSiguiente(GUIController.arenaWindow);
		Assert.True(Partida.EnPantalla("Dead Ruin"));

		Etiqueta("Online");
		Etiqueta("RANDOM");
		Partida.Hasta(() => Partida.EnPantalla("Players: 1/2"), 2f);
		Engine.Frame();
		Assert.True(Partida.EnPantalla("Random Mode: Waiting Players"));
		Assert.True(Partida.EnPantalla("(1/2) Arena:"));
		Assert.False(Partida.EnPantalla("Arenas"));
		// The room name is split on '-': fields 0, 2 and 3 are compared with the account, "pvp"
		// and the limit 2; fields 1 and 4 are not checked.
		string[] campos = Assert.Single(PhotonNetwork.GetRoomList()).name.Split('-');
		Assert.Equal(new[] { "heroe", "pvp", "2" }, new[] { campos[0], campos[2], campos[3] });

		Etiqueta("DISCONNECT");
		Partida.Hasta(() => Partida.EnPantalla("RANDOM"), 2f);
		Assert.True(Partida.EnPantalla("Arenas"));
		Assert.False(PhotonNetwork.connected);
		Assert.Empty(PhotonNetwork.GetRoomList());
	}

	[Fact]
	public void LaSalaLlenaCargaLaArenaCerradaConElUltimoTurnoAunqueUnJugadorSalgaYVuelva() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		AbrirDesdeMas(0);
		Etiqueta("Online");
		Etiqueta("RANDOM");
		Partida.Hasta(() => Partida.EnPantalla("Players: 1/2"), 2f);

		// AddRemotePlayer returns the handle that RemoveRemotePlayer takes; a rejoin adds a fresh
		// player with the same name.
		var rival = PhotonNetwork.AddRemotePlayer("rival");
		Partida.Hasta(() => Partida.EnPantalla("will start in:\n10 seconds"), 1f);
		Engine.Wait(5f);
		PhotonNetwork.RemoveRemotePlayer(rival);
		Engine.Wait(1f);
		PhotonNetwork.AddRemotePlayer("rival");
		// The second countdown starts when the first notice closes (at 10 s) and loads at 25 s; the
		// first ends at 15 s, stale: it neither loads nor starts yet another countdown.
		Engine.Wait(10f);
		// Worked timing: the rival joins at 0 s, leaves at 5 s and rejoins at 6 s, and the waits
		// reach 16 s. The first countdown's 15 s has passed without a load, and the second one's
		// 25 s is still ahead.
		Assert.Equal("WORLD-Ciudadela", Application.loadedLevelName);
		Partida.Hasta(() => Application.loadedLevelName == "PVP-Arena", 10f);
		Assert.False(PhotonNetwork.room.open);
		Assert.False(PhotonNetwork.room.visible);
		Engine.Frame();
		Assert.True(GameLogic.connected);
	}

	[Fact]
	public void LaListaMuestraSoloLasSalasPvpYAlEntrarSeLeenLosCamposDelNombre() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		// Each listed room's number matches the player limit written in its name, e.g. 4 in
		// "otro-0-pve-4-0".
		PhotonNetwork.AddListedRoom("otro-0-pve-4-0", 4, "otro");
		PhotonNetwork.AddListedRoom("Guest7-0-tournament-10-0", 10, "Guest7");
		PhotonNetwork.AddListedRoom("rival-1-pvp-3-0", 3, "rival");
		ListaDeSalas(0);
		// Two list slots a page: the pvp room is the third, on page 2.
		Assert.False(Partida.EnPantalla("Ruin 1/3"));
		PaginaSiguiente(GUIController.arenaWindow);
		Assert.True(Partida.EnPantalla("Ruin 1/3"));
		Assert.False(Partida.EnPantalla("Guest7"));
		Assert.False(Partida.EnPantalla("otro"));

		Etiqueta("PLAY");
		Partida.Hasta(() => Partida.EnPantalla("Connected Players 2/3"), 2f);
		// The waiting view keeps the list's page; its first shows the arena.
		Rect p = GUIController.arenaWindow.rectaPagination;
		// The left quarter of the pagination bar goes back one page, the mirror of
		// PaginaSiguiente's right quarter.
		Clic(new Rect(p.x, p.y, p.width / 4, p.height));
		Engine.Frame();
		Assert.True(Partida.EnPantalla("Waiting Players"));
		Assert.True(Partida.EnPantalla("Dead Ruin"));
		Assert.False(PhotonNetwork.isMasterClient);
		// The listed room already holds its owner, so joining makes two and this client is not the
		// master.
		Assert.Equal(2, PhotonNetwork.room.playerCount);
		Etiqueta("Options");
		Assert.True(Partida.EnPantalla("Max Players: 3"));
		Assert.True(Partida.EnPantalla("Game Mode: DeathBattle"));
	}

	[Fact]
	public void LaListaDeMazmorrasPasaDeDosEnDosHastaLaUltimaSala() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		// Three dungeon rooms at two a page: page 1 shows Anabel and Beatriz, and page 2 shows
		// Cristina with the page counter "2/2".
		foreach (string dueno in new[] { "Anabel", "Beatriz", "Cristina" }) PhotonNetwork.AddListedRoom(dueno + "-0-pve-4-0", 4, dueno);
		ListaDeSalas(1);
		Assert.True(Partida.EnPantalla("Beatriz"));
		Assert.False(Partida.EnPantalla("Cristina"));
		PaginaSiguiente(GUIController.dungeonWindow);
		Assert.True(Partida.EnPantalla("Cristina"));
		Assert.True(Partida.EnPantalla("2/2"));
	}

	[Fact]
	public void AlAzarContraUnaSalaLlenaCadaVentanaVuelveASusBotones() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		// Each room has a limit of 1 and already counts one player, so RANDOM finds no place; the
		// window shows "Connecting" and then returns to FIND without entering a room.
		PhotonNetwork.AddListedRoom("lleno-0-pvp-1-0", 1, "lleno");
		PhotonNetwork.AddListedRoom("llena-0-pve-1-0", 1, "llena");
		foreach (int boton in new[] { 0, 1 }) {
			AbrirDesdeMas(boton);
			Etiqueta("Online");
			Etiqueta("RANDOM");
			Partida.Hasta(() => Partida.EnPantalla("Connecting"), 1f);
			Partida.Hasta(() => Partida.EnPantalla("FIND"), 2f);
			Assert.False(PhotonNetwork.inRoom);
			Engine.Key(KeyCode.Escape);
			// Escape closes the window, and two frames let it finish before the loop opens the
			// next button.
			Engine.Frames(2);
		}
	}

	[Fact]
	public void ElMaestroDeUnaSalaCreadaExpulsaAUnJugadorDeLaLista() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		AbrirDesdeMas(0);
		Etiqueta("Online");
		Etiqueta("CREATE");
		Partida.Hasta(() => Partida.EnPantalla("SELECT"), 2f);
		Etiqueta("Options");
		// The first slider under Options sets the player limit; 3 gives the "2/3" checked once the
		// rival joins.
		Deslizar(3, 2, 8);
		Etiqueta("Online");
		Etiqueta("SELECT");
		Partida.Hasta(() => Partida.EnPantalla("Waiting Players"), 2f);
		PhotonNetwork.AddRemotePlayer("rival");
		PaginaSiguiente(GUIController.arenaWindow);
		Assert.True(Partida.EnPantalla("Connected Players 2/3"));

		// The second entry of the list: column 0, row 1.
		var ventana = GUIController.arenaWindow;
		Rect p = ventana.playersBackgroundRect;
		Clic(HerramientasSistema.SumarRectas(new Rect(p.x, p.y + p.height + 30f, p.width, p.height), ventana.rectaXPlayesList));
		// Kicking the rival from the list leaves only the local player; the disconnect notice is
		// drawn on the following frame.
		Partida.Hasta(() => PhotonNetwork.playerList.Length == 1, 1f);
		Assert.Equal("heroe", PhotonNetwork.playerList[0].name);
		Engine.Frame();
		Assert.True(Partida.EnPantalla("An User disconnected from Room"));
	}

	[Fact]
	public void BajoElNivelVeinteLasVentanasSoloMuestranElAviso() {
		Partida.Nueva();
		// This account stops at a SELECT screen, so the wait for the world is done here after
		// pressing it.
		Partida.Entrar("novato", "clave2", esperarMundo: false);
		Partida.Hasta(() => Partida.EnPantalla("SELECT"), 5f);
		Partida.Pulsar("SELECT");
		Partida.Hasta(() => Application.loadedLevelName == "WORLD-Ciudadela" && !LoadingScreen.loadingScreen, 10f);
		foreach (int boton in new[] { 0, 1 }) {
			AbrirDesdeMas(boton);
			Assert.True(Partida.EnPantalla("YOU ARE LOW LEVEL"));
			Assert.True(Partida.EnPantalla("minimum level of 20"));
			Assert.False(Partida.EnPantalla("Online"));
			Engine.Key(KeyCode.Escape);
			Engine.Frame();
		}
		// Neither window got past its low-level notice, so no connection was made.
		Assert.False(PhotonNetwork.connected);
	}

	[Fact]
	public void UnJugadorSoloEntraEnLaMazmorraYSalirVuelveALaEscenaGuardadaDesconectado() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		AbrirDesdeMas(1);
		Etiqueta("Online");
		Etiqueta("CREATE");
		Partida.Hasta(() => Partida.EnPantalla("SELECT"), 2f);
		Etiqueta("Options");
		// A limit of 1 player lets the countdown run with nobody else in the room.
		Deslizar(1, 1, 12);
		Assert.True(Partida.EnPantalla("1 players"));
		Etiqueta("Online");
		Etiqueta("SELECT");
		// With one player the countdown is shown and the dungeon loads at once.
		Partida.Hasta(() => Partida.EnPantalla("will start in"), 1f);
		Partida.Hasta(() => Application.loadedLevelName == "PVE-Mazmorra" && !LoadingScreen.loadingScreen, 3f);
		Engine.Frame();
		Assert.Contains("PartidaIniciada", PhotonNetwork.room.name);
		Assert.True(GameLogic.connected);
		Assert.True(Partida.EnPantalla("(1/1) Dung.:"));

		// The exit control is found by its drawn text and clicked at its centre; ACCEPT confirms
		// leaving.
		Clic(GUI.drawn.First(d => d.text == "<exitDungeon>").rect);
		Etiqueta("ACCEPT");
		Partida.Hasta(() => Application.loadedLevelName == "WORLD-Ciudadela" && !LoadingScreen.loadingScreen, 4f);
		Assert.False(PhotonNetwork.connected);
		Assert.False(GameLogic.connected);
		Assert.Empty(PhotonNetwork.GetRoomList());
	}

	[Fact]
	public void AlCargarUnaEscenaNoOnlineSeSaleDeLaSalaYSeDesconecta() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		EnColaDeArena();
		// Change Hero loads the login scene without disconnecting: the loading screen does it.
		Clic(new Rect(10f, 10f, 40f, 40f));
		Etiqueta("Change Hero");
		Etiqueta("ACCEPT");
		Partida.Hasta(() => Application.loadedLevelName == "LoginAccount", 3f);
		Assert.True(PhotonNetwork.connected);
		// The scene is loaded while still connected; two frames later the loading screen has
		// disconnected and left the room.
		Engine.Frames(2);
		Assert.False(PhotonNetwork.connected);
		Assert.Empty(PhotonNetwork.GetRoomList());
	}

	[Fact]
	public void ReiniciarLaInterfazDesconectaAntesDeRecargarLaEscena() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		EnColaDeArena();
		// Opens the options window, then clicks the control 270 px right and 8 px down from its
		// corner; ACCEPT confirms the reset.
		Clic(new Rect(1190f, 240f, 80f, 50f));
		Rect w = GUIController.options.rectaWindow;
		Clic(new Rect(w.x + 270f, w.y + 8f, 35f, 35f));
		Etiqueta("ACCEPT");
		// Two frames after accepting, the loading screen is up and the connection is already gone,
		// before the scene has finished reloading.
		Engine.Frames(2);
		Assert.True(LoadingScreen.loadingScreen);
		Assert.False(PhotonNetwork.connected);
		Partida.Hasta(() => !LoadingScreen.loadingScreen, 3f);
		Assert.Equal("WORLD-Ciudadela", Application.loadedLevelName);
	}

	[Fact]
	public void SinCuentaSeJuegaElTorneoEnUnaSalaListadaConSitio() {
		Partida.Nueva();
		PhotonNetwork.AddListedRoom("Guest9-0-tournament-10-0", 10, "Guest9");
		Engine.Wait(1.2f);
		// Instead of logging in, this clicks the wide button below the login form after the same
		// 1.2 s that Entrar waits.
		Clic(new Rect(470f, 455f, 340f, 45f));
		Partida.Hasta(() => Partida.EnPantalla("SELECT"), 5f);
		Partida.Pulsar("SELECT");
		Partida.Hasta(() => Application.loadedLevelName == "ONLINE-Ciudadela" && !LoadingScreen.loadingScreen, 10f);
		Assert.Equal("Guest9-0-tournament-10-0", PhotonNetwork.room.name);
		// Guest9 already holds the room, so with this player the count is 2.
		Assert.Equal(2, PhotonNetwork.room.playerCount);
		Assert.True(GameLogic.connected);
	}

	// Random join in the arena, then the window closed: the queue keeps the connection.
	static void EnColaDeArena() {
		AbrirDesdeMas(0);
		Etiqueta("Online");
		Etiqueta("RANDOM");
		Partida.Hasta(() => Partida.EnPantalla("Players: 1/2"), 2f);
		// Clicking this square closes the window while the client stays in the room it joined.
		Clic(new Rect(705f, 100f, 70f, 70f));
		Assert.True(PhotonNetwork.inRoom);
		Assert.True(Partida.EnPantalla("(1/2) Arena:"));
	}

	// Escape opens the More menu; its buttons are stacked: 0 arena, 1 dungeon.
	static void AbrirDesdeMas(int boton) {
		Engine.Key(KeyCode.Escape);
		Engine.Frame();
		Rect r = GUIController.moreMenu.rectaBakcground;
		// Worked example: the buttons are a sixth of the background high and start 92 px below its
		// top, inset 150 px on each side; button 1 spans r.y + r.height/6 + 92 to r.y + r.height/3
		// + 92, and Clic hits its centre.
		Clic(new Rect(r.x + 150f, r.y + r.height / 6 * boton + 92f, r.width - 300f, r.height / 6));
		Engine.Frame();
	}

	// FIND in a window of the More menu, up to its list of rooms.
	static void ListaDeSalas(int boton) {
		AbrirDesdeMas(boton);
		Etiqueta("Online");
		Etiqueta("FIND");
		Partida.Hasta(() => Partida.EnPantalla("List of Rooms"), 2f);
	}

	static void PaginaSiguiente(Windows ventana) {
		Rect p = ventana.rectaPagination;
		// The right quarter of the pagination bar, from p.x + 3/4 of its width, is the next-page
		// arrow.
		Clic(new Rect(p.x + p.width / 4 * 3, p.y, p.width / 4, p.height));
		Engine.Frame();
	}

	// The windows draw their buttons blank under a label with the text. A tab or button shown
	// by a state the last pass set appears on the next one.
	static void Etiqueta(string texto) {
		// LastOrDefault takes the label drawn last with that exact text, so the one drawn on top
		// wins when the text repeats.
		Func<GUIElement> buscar = () => GUI.drawn.LastOrDefault(d => d.kind == "Label" && d.text == texto);
		// This allows a short run of frames for the label to appear; buscar is called again
		// afterwards because those frames redraw the list.
		Partida.Hasta(() => buscar() != null, 0.1f);
		Clic(buscar().rect);
	}

	// The first slider on screen, set to a whole value of its range.
	static void Deslizar(int valor, int minimo, int maximo) {
		Rect r = GUI.drawn.First(d => d.kind == "Slider").rect;
		// Worked example: for 3 in 2..8 the click lands at (3 + 0.5 - 2) / 6 = 0.25 of the width,
		// the middle of the band for the value 3.
		Engine.Click(r.x + (valor + 0.5f - minimo) / (maximo - minimo) * r.width, r.y + r.height / 2);
		Engine.Frame();
	}

	static void Clic(Rect r) {
		// Clicks the centre of the rectangle, then runs one frame so the game handles the click
		// before the next check.
		Engine.Click(r.x + r.width / 2, r.y + r.height / 2);
		Engine.Frame();
	}
}
