/*
 * Drives the world scene as a player would: each test starts a fresh game and logs in, then clicks
 * screen points or drawn labels, presses keys, and checks the drawn screen, the game's static
 * state and, through Partida.Fila, the row the server stores. Every helper action is followed by
 * two frames, so the next assertion reads what was drawn after it. Tocar and Dibujado both search
 * GUI.drawn, where textures appear as their name in angle brackets. Server rows are polled with
 * Partida.Hasta because they are saved some time after the click.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>
/// The world scene's HUD and menu windows, played by clicks and keys on the printed screen. The
/// windows draw invisible buttons under their labels, so a label is clicked at its centre.
/// </summary>
public class InterfazTests {

	// The HUD's buttons on the reference screen (host/EscenaInterfaz.cs).
	const float statsX = 75, statsY = 65, menuX = 1230, opcionesY = 265, masY = 315, misionesY = 365;

	/// <summary>
	/// Every test calls this first, so each begins on a fresh game and on this account's starting
	/// state, which the counts below assume: three health potions at item 0 and 5000 coins.
	/// </summary>
	static void Entrar(string usuario = "heroe", string clave = "clave1") {
		Partida.Nueva();
		Partida.Entrar(usuario, clave);
		Engine.Frames(2);
	}

	static void Clic(float x, float y) { Engine.Click(x, y); Engine.Frames(2); }

	static void Tecla(KeyCode tecla) { Engine.Key(tecla); Engine.Frames(2); }

	/// <summary>Clicks the centre of the n-th thing drawn with this text.</summary>
	static void Tocar(string texto, int n = 0) {
		// When fewer than n+1 elements carry the text, ElementAtOrDefault gives null and the throw
		// prints the whole screen, so a failing test shows what was actually drawn. For a rect at
		// x 100 with width 80, the click lands at x 140.
		var e = GUI.drawn.Where(d => d.text == texto).ElementAtOrDefault(n)
			?? throw new InvalidOperationException("\"" + texto + "\" is not on screen:\n" + Engine.Screen());
		Clic(e.rect.x + e.rect.width / 2, e.rect.y + e.rect.height / 2);
	}

	/// <summary>
	/// Textures are recorded with their name in angle brackets, so Dibujado("capLeather") looks for
	/// "&lt;capLeather&gt;", and a plain label with the same text does not count.
	/// </summary>
	static bool Dibujado(string textura) { return GUI.drawn.Any(d => d.text == "<" + textura + ">"); }

	/// <summary>
	/// The id is used directly as the index into the items list.
	/// </summary>
	static ItemsControl.Items Objeto(int id) { return ItemsControl.instance.items[id]; }

	/// <summary>
	/// Touching the Merchant opens its conversation, and the two frames let its buttons be drawn
	/// before Tocar searches for the label.
	/// </summary>
	static void Hablar(string boton) {
		Engine.Touch("Merchant");
		Engine.Frames(2);
		Tocar(boton);
	}

	[Fact]
	public void LosBotonesDelHudAbrenSusVentanasDeUnaEnUna() {
		Entrar();
		Clic(statsX, statsY);
		Assert.True(Partida.EnPantalla("Change Hero"));
		// Only one window opens at a time: with stats up, the options button does nothing. It
		// works only after Escape has closed stats and cleared interfazInGame.
		Clic(menuX, opcionesY);
		Assert.False(Partida.EnPantalla("Follow Char."));
		Tecla(KeyCode.Escape);
		Assert.False(ConfiguracionGeneral.interfazInGame);
		Clic(menuX, opcionesY);
		Assert.True(Partida.EnPantalla("Follow Char."));
		Tecla(KeyCode.Escape);
		Clic(menuX, masY);
		Assert.True(Dibujado("moreWindowBackground"));
		Clic(620, 121);
		Clic(menuX, misionesY);
		Assert.True(Partida.EnPantalla("Supplies"));
		Tecla(KeyCode.Escape);
		// The minimap and the hero shop are reached from fixed HUD points rather than labels, and
		// their textures show that they opened.
		Clic(1190, 100);
		Assert.True(Dibujado("miniMapa_Ciudadela"));
		Tecla(KeyCode.Escape);
		Clic(1235, 520);
		Assert.True(Dibujado("titleHeroShop"));
	}

	[Fact]
	public void UnConsumibleSeUsaConSuTeclaYEsperaSuRecarga() {
		Entrar();
		// Key 1 uses the consumable at item 0: three potions drop to two, and the slot shows its
		// cooldown frame.
		Tecla(KeyCode.Alpha1);
		Assert.Equal(2, Objeto(0).cantidad);
		Assert.True(Dibujado("cuadroHaReespawn"));
		Engine.Wait(0.5f);
		// Half a second later the slot is still cooling down, so this press consumes nothing.
		Tecla(KeyCode.Alpha1);
		Assert.Equal(2, Objeto(0).cantidad);
		// The server row puts the count first, so "2*0" is the two remaining potions.
		Partida.Hasta(() => Partida.Fila("heroe", "items", "0") == "2*0", 2f);

		// With double touch the first press only selects the slot.
		Engine.Wait(2.5f);
		// The 2.5 s wait before this line ends the cooldown, so the later drop from 2 to 1 comes
		// from the second click of the double touch.
		GUIController.mainInterface.doubleTouchToItems = true;
		Clic(48, 678);
		Assert.Equal(2, Objeto(0).cantidad);
		Assert.True(Dibujado("cuadroHaSeleccionda"));
		Clic(48, 678);
		Assert.Equal(1, Objeto(0).cantidad);
	}

	[Fact]
	public void LasHabilidadesPidenFuriaYSeLanzanConSuTecla() {
		Entrar();
		var spec = GameObject.Find("MainPlayer").GetComponent<CharInvo>().charSpec;
		// With no fury, the skill on Q is refused with the no-energy sound and the no-mana frame.
		Tecla(KeyCode.Q);
		Assert.Contains("sin_energia", SoundManager.sfxReproducidos);
		Assert.True(Dibujado("cuadroHaNoMana"));
		// With fury set to 100, the cast costs 20, leaving 80, and puts the first skill into
		// cooldown.
		spec.furiaActual = 100f;
		Engine.Wait(0.5f);
		Tecla(KeyCode.Q);
		Assert.True(spec.habilidades[0].enReespawn);
		Assert.Equal(80f, spec.furiaActual, 1);
		Assert.True(Dibujado("cuadroHaReespawn"));
	}

	[Fact]
	public void SinServidorElHudCuentaAtrasYVuelveAlLogin() {
		Entrar();
		// After the server stops, using an item leads, within five seconds, to a 120-second
		// countdown on the HUD. Three seconds later it reads 117.
		Partida.servidor.Stop();
		Tecla(KeyCode.Alpha1);
		Partida.Hasta(() => Partida.EnPantalla("Disconnecting from the game in 120 seconds"), 5f);
		Engine.Wait(3f);
		Assert.True(Partida.EnPantalla("Disconnecting from the game in 117 seconds"));
		// DISCONNECT does not wait for the countdown to end; it returns to the login scene.
		Tocar("DISCONNECT");
		Partida.Hasta(() => Application.loadedLevelName == "LoginAccount", 10f);
	}

	[Fact]
	public void LasOpcionesSeGuardanAlCerrarYSeLeenAlVolverAEmpezar() {
		Entrar();
		Clic(menuX, opcionesY);
		Tocar("Game");
		// One click in the Game tab and one in the Sound tab are checked after the restart as
		// double touch and mute. Escape closes the window and writes them to PlayerPrefs.
		Clic(362, 320);
		Tocar("Sound");
		Clic(362, 265);
		Tecla(KeyCode.Escape);
		Assert.Equal(1, PlayerPrefs.GetInt("Option_GamePlay_DTItems"));

		// The game starts again on the same preferences, and logs in by itself.
		string preferencias = PlayerPrefs.filePath;
		// Partida.Nueva starts another game. Pointing PlayerPrefs back at the saved file makes it
		// read the options written above.
		Partida.Nueva();
		PlayerPrefs.filePath = preferencias;
		Partida.Hasta(() => Application.loadedLevelName.StartsWith("WORLD") && !LoadingScreen.loadingScreen, 20f);
		Engine.Frames(2);
		Assert.True(GUIController.mainInterface.doubleTouchToItems);
		Assert.True(SoundManager.IsMuted());
		Clic(menuX, opcionesY);
		Tocar("Game");
		// The Game tab toggle at y 303 must be drawn ticked again after the restart.
		Assert.Equal("[x] ", GUI.drawn.First(d => d.kind == "Toggle" && d.rect.y == 303).text);
	}

	[Fact]
	public void ElInterfazHDPideReiniciarLaEscena() {
		Entrar();
		var antes = GUIController.instance;
		Clic(menuX, opcionesY);
		// This options point first asks for a scene restart. CANCEL must leave
		// Options.bigWindowInterface off.
		Clic(602, 265);
		Assert.True(Partida.EnPantalla("This option requires restarting the scene"));
		Tocar("CANCEL");
		Assert.False(Options.bigWindowInterface);
		Clic(602, 265);
		Tocar("ACCEPT");
		// The restart is detected by a GUIController instance different from the one kept before,
		// once no loading screen is left. bigInterface then reads 1.
		Partida.Hasta(() => GUIController.instance != antes && !LoadingScreen.loadingScreen, 20f);
		Assert.Equal(1, ConfiguracionGeneral.bigInterface);
	}

	[Fact]
	public void ElMenuMasAbreArenaYMazmorraYCerrarSesionQuitaElLoginAutomatico() {
		Entrar();
		Clic(menuX, masY);
		Clic(640, 207);
		Assert.True(Dibujado("titleArena"));
		// CerrarTodosLosMenus closes the window directly between steps, so that the More menu can
		// be opened again from the HUD.
		GUIController.instance.CerrarTodosLosMenus();
		Clic(menuX, masY);
		Clic(640, 297);
		Assert.True(Dibujado("titleWorldBoss"));
		GUIController.instance.CerrarTodosLosMenus();
		// Auto login starts on for this account, so the last More point is what turns it off, and
		// it also asks the engine to quit.
		Assert.True(ObscuredPrefs.GetBool("checklogin_automaticlogin"));
		Clic(menuX, masY);
		Clic(640, 387);
		Assert.False(ObscuredPrefs.GetBool("checklogin_automaticlogin"));
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void QuitarUnaMisionPideConfirmacionYLaSacaDeLaLista() {
		Entrar();
		Clic(menuX, misionesY);
		// MORE opens the details of the assigned mission, whose objective stands at 0 of 1.
		Tocar("MORE");
		Assert.True(Partida.EnPantalla("Objetive: 0/1"));
		Tocar("REMOVE");
		// CANCEL on the confirmation must leave mission 1 assigned.
		Tocar("CANCEL");
		Assert.True(MissionsControl.instance.missions[1].asignada);
		Tocar("REMOVE");
		Tocar("ACCEPT");
		Assert.True(Partida.EnPantalla("Currently do not have any assigned mission"));
		// The removal is saved as "0*0*0" for mission 1.
		Partida.Hasta(() => Partida.Fila("heroe", "missions", "1") == "0*0*0", 2f);
	}

	[Fact]
	public void LaMisionDelNPCAvanzaConLasOrejasDeLosGoblinsMuertosYPagaAlEntregarla() {
		Entrar();
		// Accepting Fields from the Merchant assigns mission 0 and closes the conversation, which
		// clears interfazInGame.
		Hablar("Fields");
		Tocar("ACCEPT");
		Assert.False(ConfiguracionGeneral.interfazInGame);
		Assert.True(MissionsControl.instance.missions[0].asignada);

		// At the maximum of assigned missions no other is offered.
		MissionsControl.maximoMisionesAsignadas = 2;
		// Missions 0 and 1 are now both assigned, so a limit of 2 is already reached, and Veterans
		// shows the maximum message instead of an offer.
		Hablar("Veterans");
		Assert.True(Partida.EnPantalla("Maximum of missions"));
		Tecla(KeyCode.Escape);

		// Each goblin killed drops an ear (always, here), which goes to the missions, not the bag.
		EnemiesControl.instance.enemies[0].itemsLoot[0].porcentajeLoot = 100f;
		// Each goblin is killed with 10000 pure damage and given a frame. The ear item (4) stays
		// at zero in the bag, and the missions window then shows two DONE labels.
		foreach (var goblin in new[] { "Goblin", "Goblin(Clone)" }) {
			GameObject.Find(goblin).GetComponent<CharInvo>().charSpec.DamageReceived(10000f, 0f, 0f, CharSpec.Habilidades.DamageTypes.puro, true);
			Engine.Frame();
		}
		Assert.Equal(0, Objeto(4).cantidad);
		Clic(menuX, misionesY);
		Assert.Equal(2, GUI.drawn.Count(d => d.text == "DONE"));
		Tecla(KeyCode.Escape);

		// Coins and experience are read just before delivery, so the reward is checked as a
		// difference: 50 coins, 40 experience and one more potion, from 3 to 4.
		int monedas = PlayerController.instance.GetPlayerCoins(), experiencia = PlayerController.instance.GetPlayerExp();
		Hablar("Fields");
		Tocar("COMPLETE");
		Assert.True(Partida.EnPantalla("Well done!"));
		Assert.Equal(monedas + 50, PlayerController.instance.GetPlayerCoins());
		Assert.Equal(experiencia + 40, PlayerController.instance.GetPlayerExp());
		Assert.Equal(4, Objeto(0).cantidad);
		// The server must hold mission 0 as "0*2*1", the four potions and the new coin total.
		Partida.Hasta(() => Partida.Fila("heroe", "missions", "0") == "0*2*1" && Partida.Fila("heroe", "items", "0") == "4*0"
			&& Partida.Fila("heroe", "player", "playerCoins") == "" + (monedas + 50), 2f);
	}

	[Fact]
	public void UnNovatoEncuentraLosBloqueosDeNivelYDeMonedas() {
		Partida.Nueva();
		// This account logs in without waiting for the world, picks its hero on the SELECT screen,
		// then waits for Ciudadela to finish loading.
		Partida.Entrar("novato", "clave2", esperarMundo: false);
		Partida.Hasta(() => Partida.EnPantalla("SELECT"), 5f);
		Partida.Pulsar("SELECT");
		Partida.Hasta(() => Application.loadedLevelName == "WORLD-Ciudadela" && !LoadingScreen.loadingScreen, 10f);
		Engine.Frames(2);

		// For this account the skill slot is drawn locked. E plays the level sound, and two clicks
		// on the Skills page bring up the level message.
		Assert.True(Dibujado("cuadroBloqueadoNivel"));
		Tecla(KeyCode.E);
		Assert.Contains("nivelNoSuficiente", SoundManager.sfxReproducidos);
		Clic(statsX, statsY);
		Tocar("Skills");
		Clic(695, 612);
		Clic(695, 612);
		Assert.True(Partida.EnPantalla("You need more Level"));
		Tecla(KeyCode.Escape);

		Hablar("Veterans");
		Assert.True(Partida.EnPantalla("Insuficient Level"));
		Tecla(KeyCode.Escape);

		Hablar("SHOP");
		// The third INFO is the Iron Helmet. With 100 coins the purchase is refused, and neither
		// the coins nor item 2's count change.
		Tocar("INFO", 2);
		Tocar("BUY ITEM");
		Assert.True(Partida.EnPantalla("You do not have enough coins to buy \"Iron Helmet\""));
		Tocar("OK");
		Assert.Equal(100, PlayerController.instance.GetPlayerCoins());
		Assert.Equal(0, Objeto(2).cantidad);
	}

	[Fact]
	public void ComprarEnLaTiendaDelNPCBajaLasMonedasYSubeLaCantidad() {
		Entrar();
		Hablar("SHOP");
		Tocar("INFO");
		// The potion shows 3 of 10. Buying one for 50 takes coins from 5000 to 4950 and the count
		// to 4, which is saved as "4*0".
		Assert.True(Partida.EnPantalla("Your Amount: 3/10"));
		Tocar("BUY ITEM");
		Assert.True(Partida.EnPantalla("Are you sure you want to BUY the item \"Health Potion\" x1 for 50 coins?"));
		Tocar("ACCEPT");
		Assert.True(Partida.EnPantalla("4950") && Partida.EnPantalla("You Win Health Potion"));
		Assert.Equal(4, Objeto(0).cantidad);
		Partida.Hasta(() => Partida.Fila("heroe", "items", "0") == "4*0" && Partida.Fila("heroe", "player", "playerCoins") == "4950", 2f);

		// Closing the shop ends the NPC's conversation.
		Tecla(KeyCode.Escape);
		Assert.Null(GUIController.npcConversarController);
		Assert.False(ConfiguracionGeneral.interfazInGame);
	}

	[Fact]
	public void VenderPagaLaParteDelPrecioDeUnConsumibleYElUnoPorCientoDelResto() {
		Entrar();
		// The Leather Cap (item 5) costs 120 here. Selling a potion for 22 and then the cap for 1
		// leaves 5000 - 120 + 22 + 1 = 4903, the value the server row must reach.
		Objeto(5).ComprarItem(1);
		Hablar("SHOP");
		Tocar("Sell");
		Tocar("SELL", 0);
		Assert.True(Partida.EnPantalla("You will receive 22 coins."));
		Tocar("ACCEPT");
		Tocar("SELL", 1);
		Tocar("ACCEPT");
		Assert.Equal(5000 - 120 + 22 + 1, PlayerController.instance.GetPlayerCoins());
		Assert.Equal(2, Objeto(0).cantidad);
		Assert.True(Partida.EnPantalla("You sold Leather Cap"));
		Partida.Hasta(() => Partida.Fila("heroe", "items", "5") == "0*0" && Partida.Fila("heroe", "player", "playerCoins") == "4903", 2f);
	}

	[Fact]
	public void ComprarItemAlMaximoNoCobraYLaTiendaLoApaga() {
		Entrar();
		// Item 2 is already at its maximum, so ComprarItem returns false and the 5000 coins stay.
		// In the shop the third INFO is drawn disabled, while the fourth stays enabled.
		Assert.False(Objeto(2).ComprarItem(1));
		Assert.Equal(5000, PlayerController.instance.GetPlayerCoins());
		Hablar("SHOP");
		Assert.False(GUI.drawn.Where(d => d.text == "INFO").ElementAt(2).enabled);
		Assert.True(GUI.drawn.Where(d => d.text == "INFO").ElementAt(3).enabled);
	}

	[Fact]
	public void EquiparCambiaLasEstadisticasYQuitaElObjetoDelMismoTipo() {
		Entrar();
		// The bought cap replaces the equipped Iron Helmet: armor goes from 35 to 26, item 2's row
		// becomes "1*0" (owned, not equipped) and the cap's becomes "1*1". Unequipping the cap
		// then leaves 20.
		Objeto(5).ComprarItem(1);
		Clic(statsX, statsY);
		Clic(700, 612);
		Assert.True(Partida.EnPantalla("Armor: 35"));
		Tocar("Inventory");
		Assert.False(Partida.EnPantalla("Your Inventory is Empty!"));
		Assert.True(Dibujado("potionHealth"));
		Tocar("<capLeather>");
		Tocar("EQUIP");
		Tocar("ACCEPT");
		Assert.True(Dibujado("capLeather") && !Dibujado("helmetIron"));
		Assert.False(Objeto(2).equipado);
		Tocar("Stats");
		Clic(700, 612);
		Assert.True(Partida.EnPantalla("Armor: 26"));
		Partida.Hasta(() => Partida.Fila("heroe", "items", "2") == "1*0" && Partida.Fila("heroe", "items", "5") == "1*1", 2f);

		Tocar("Armory");
		Tocar("<capLeather>");
		Tocar("UNEQUIP");
		Tocar("ACCEPT");
		Tocar("Stats");
		Clic(700, 612);
		Assert.True(Partida.EnPantalla("Armor: 20"));
	}

	[Fact]
	public void LasEstadisticasTienenTresPaginasYLaPaginacionNoSePasa() {
		Entrar();
		Clic(statsX, statsY);
		// From page 1 of 3, three more clicks on the same point end on page 3 and go no further.
		Clic(545, 612);
		Assert.True(Partida.EnPantalla("1/3") && Partida.EnPantalla("Basic Stats"));
		for (int i = 0; i < 3; i++) Clic(695, 612);
		Assert.True(Partida.EnPantalla("3/3") && Partida.EnPantalla("Special Stats"));
	}

	[Fact]
	public void CambiarDeHeroeVuelveALaSeleccionDelLogin() {
		Entrar();
		Clic(statsX, statsY);
		// ACCEPT leaves the world for the login scene, with hero selection made compulsory.
		Tocar("Change Hero");
		Tocar("ACCEPT");
		Partida.Hasta(() => Application.loadedLevelName == "LoginAccount" && Partida.EnPantalla("SELECT"), 10f);
		Assert.True(Heroes.instance.seleccionHeroeObligatoria);
	}

	[Fact]
	public void TocarAlNPCAbreSuConversacionQueCierraOtraVentana() {
		Entrar();
		// While the Merchant's conversation is open, the options button does nothing. Escape
		// clears npcConversarController. After the conversation is reopened, the click at 845,190
		// closes it and clears interfazInGame.
		Engine.Touch("Merchant");
		Engine.Frames(2);
		Assert.True(Partida.EnPantalla("Welcome to the Citadel"));
		Clic(menuX, opcionesY);
		Assert.False(Partida.EnPantalla("Follow Char."));
		Tocar("Fields");
		Assert.True(Partida.EnPantalla("Bring two goblin ears from the fields."));
		Assert.NotNull(GUIController.npcConversarController);
		Tecla(KeyCode.Escape);
		Assert.Null(GUIController.npcConversarController);
		Engine.Touch("Merchant");
		Engine.Frames(2);
		Clic(845, 190);
		Assert.False(Partida.EnPantalla("Welcome to the Citadel"));
		Assert.False(ConfiguracionGeneral.interfazInGame);
	}

	[Fact]
	public void RecogerYDestruirObjetosLlegaAlServidorYAvisa() {
		Entrar();
		// Picking up one Long Sword (item 3) shows a notice and saves "1*0". Destroying it returns
		// true, shows a message and saves "0*0".
		Objeto(3).CogerItem(1);
		Engine.Frame();
		Assert.Contains(GUI.drawn, d => d.text == "Sword");
		Partida.Hasta(() => Partida.Fila("heroe", "items", "3") == "1*0", 2f);
		Assert.True(Objeto(3).DestruirItem(1));
		Engine.Frame();
		Assert.True(Partida.EnPantalla("Destroyed Long Sword"));
		Partida.Hasta(() => Partida.Fila("heroe", "items", "3") == "0*0", 2f);
	}
}
