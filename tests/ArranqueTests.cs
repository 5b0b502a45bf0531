/*
 * Start-up tests that drive the game through Partida and the simulated Engine. Each test first
 * resets everything with Partida.Nueva and logs in with Entrar, which can return before the world
 * loads. It then polls with Partida.Hasta under a time limit and checks the scene name, the text
 * on screen and rows on the test server. The tests cover reaching the world, choosing a hero for
 * an empty account, a wrong password, the server stopping mid-download or before offline play, the
 * loading screen, the language preference and the server's reply codes.
 */
using UnityEngine;
using Xunit;

public class ArranqueTests {

	[Fact]
	public void ElLoginCargaLaCuentaDelServidorYLlegaAlMundo() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		// Entrar waits for the world by default, so the world scene is already loaded here.
		Assert.Equal("WORLD-Ciudadela", Application.loadedLevelName);
		foreach (var texto in new[] { "Downloading Heroes data...", "Downloading missions data...", "Downloading items data...", "All Done!" })
			Assert.Contains(texto, Partida.vistos);
		// Level 25, 5000 coins, three of item 0 and item 2 equipped are what the test server holds
		// for this account, so the game took them from the download and not from defaults.
		Assert.Equal(25, PlayerController.instance.GetPlayerLevel());
		Assert.Equal(5000, PlayerController.instance.GetPlayerCoins());
		Assert.Equal(3, ItemsControl.instance.items[0].cantidad);
		Assert.True(ItemsControl.instance.items[2].equipado);
	}

	[Fact]
	public void UnaCuentaSinHeroeEligeUnoPorClickAntesDeCargarElResto() {
		Partida.Nueva();
		// esperarMundo false returns at once, so the test can act on the hero-choice screen before
		// the world loads.
		Partida.Entrar("novato", "clave2", esperarMundo: false);
		Partida.Hasta(() => Partida.EnPantalla("SELECT"), 5f);
		// Missions have not started while no hero is chosen.
		Assert.False(MissionsControl.inToStart);
		Partida.Pulsar("SELECT");
		Partida.Hasta(() => Application.loadedLevelName == "WORLD-Ciudadela", 10f);
		Assert.Equal(3, PlayerController.instance.GetPlayerLevel());
		// The hero row on the server now begins "0*1*0", so the choice was written back before the
		// world loaded.
		Assert.Equal("0*1*0", Partida.Fila("novato", "heroes", "0").Substring(0, 5));
	}

	[Fact]
	public void UnaClaveMalaSeQuedaEnElLoginConElFallo() {
		Partida.Nueva();
		Partida.Entrar("heroe", "otra", esperarMundo: false);
		Partida.Hasta(() => Partida.EnPantalla("Wrong user or password"), 3f);
		// Waiting two more seconds shows the failed login does not move on later; the empty
		// estadoActual shows no download began.
		Engine.Wait(2f);
		Assert.Equal("LoginAccount", Application.loadedLevelName);
		Assert.Equal(string.Empty, UpdaterBD.instance.estadoActual);
	}

	[Fact]
	public void SinServidorLaCajaDeProgresoDiceConnectionFailure() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1", esperarMundo: false);
		// Waits until a download is in progress, so stopping the server makes the failure happen
		// mid-download rather than at login.
		Partida.Hasta(() => UpdaterBD.instance.estadoActual != string.Empty, 3f);
		Partida.servidor.Stop();
		Partida.Hasta(() => Partida.EnPantalla("Connection Failure"), 10f);
		Assert.Equal("LoginAccount", Application.loadedLevelName);
	}

	[Fact]
	public void SinServidorElJuegoOfflineNoPreguntaNiDaLaConexionPorPerdida() {
		Partida.Nueva();
		Partida.servidor.Stop();
		// There is no login here: the server is already down, and after 1.2 s a click at fixed
		// screen coordinates leads to the hero choice.
		Engine.Wait(1.2f);
		Engine.Click(480, 470);
		Partida.Hasta(() => Partida.EnPantalla("SELECT"), 5f);
		Partida.Pulsar("SELECT");
		Partida.Hasta(() => Application.loadedLevelName == "ONLINE-Ciudadela" && !LoadingScreen.loadingScreen, 10f);
		// The 15 s wait gives any periodic connection check time to run; the game must still
		// report a connection and show no lost-connection message.
		Engine.Wait(15f);
		Assert.True(InternetConexion.thereIsConnection);
		Assert.False(Partida.EnPantalla("The connection to the server was lost"));
	}

	[Fact]
	public void LaPantallaDeCargaMuestraSusTextosHastaQueLaEscenaEstaLista() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		LoadingScreen.LoadLevel("LoginAccount");
		// A single frame after LoadLevel is enough for one of the loading and main texts to be on
		// screen.
		Engine.Frame();
		Assert.Contains(LoadingScreen.instance.loadingText, t => Partida.EnPantalla(t));
		Assert.Contains(LoadingScreen.instance.mainText, t => Partida.EnPantalla(t));
		Partida.Hasta(() => Application.loadedLevelName == "LoginAccount", 2f);
		// The scene name changes before the load is flagged as read; the flag turns true only once
		// the loading menu closes.
		Assert.False(LoadingScreen.levelLeidoCorrectamente);
		Partida.Hasta(() => !LoadingScreen.instance.activeMenu, 2f);
		Assert.True(LoadingScreen.levelLeidoCorrectamente);
	}

	[Fact]
	public void ElIdiomaSeLeeDeLasPreferenciasCifradas() {
		Partida.Nueva();
		// The language is stored before Entrar so start-up reads it; after changing it later,
		// ActualizarIdiomaNum must be called for traducir to follow.
		EncryptedPlayerPrefs.SetInt("idiomaNum", 1);
		Partida.Entrar("heroe", "clave1");
		Assert.Equal("Hola", Traductor.traducir("Hello", "Hola"));
		EncryptedPlayerPrefs.SetInt("idiomaNum", 0);
		Traductor.ActualizarIdiomaNum();
		Assert.Equal("Hello", Traductor.traducir("Hello", "Hola"));
	}

	[Fact]
	public void VerificarDatosBDAceptaLosCodigosDeExitoYRechazaElFalloYLoDesconocido() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		char s = ControlBD.instance.separadorNormal;
		// Codes 0, 1, 2 and 4 followed by the separator are accepted, 3 is rejected.
		foreach (var codigo in new[] { "0", "1", "2", "4" }) Assert.True(UpdaterBD.instance.VerificarDatosBD(codigo + s + "#1#" + s + "x"));
		Assert.False(UpdaterBD.instance.VerificarDatosBD("3" + s + "fallo"));
		// The variable is set before the unknown reply "ERROR", and the test then expects
		// urlServidor to hold this address.
		System.Environment.SetEnvironmentVariable("SERVIDOR_URL", "http://127.0.0.1:1/");
		Assert.False(UpdaterBD.instance.VerificarDatosBD("ERROR"));
		Assert.Equal("http://127.0.0.1:1/", ControlBD.urlServidor);
	}

	[Fact]
	public void UnObjetoSinValorEnElServidorConservaSuCantidadYUnaEscrituraLlegaAlServidor() {
		Partida.Nueva();
		Partida.Entrar("heroe", "clave1");
		var items = ItemsControl.instance;
		items.items[1].cantidad = 2;
		// "-1" as the value leaves the amount at 2, while "7*1" sets amount 7 and the equipped
		// flag.
		items.SendMessage("ItemsDataLoad", "0|#1#|-1");
		Assert.Equal(2, items.items[1].cantidad);
		items.SendMessage("ItemsDataLoad", "0|#1#|7*1");
		Assert.Equal(7, items.items[1].cantidad);
		Assert.True(items.items[1].equipado);

		// The write is asynchronous, so the test polls the server row, expecting "6*0" for amount
		// 6 and not equipped.
		items.UpdateItemIni(4, 6, false);
		Partida.Hasta(() => Partida.Fila("heroe", "items", "4") == "6*0", 2f);
	}
}
