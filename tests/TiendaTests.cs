/*
 * Plays the hero shop against the test server. Each test may edit the server's JSON data before
 * the game starts, then logs in as heroe, opens the shop from the HUD and clicks labels by their
 * text. Purchases are checked in three places: the game's static state right after the click, the
 * server's stored row through EnServidor, and the records and mails the server writes to its data
 * file, read by Anotados. Every purchase goes through a confirmation, so Comprar clicks the button
 * and then ACCEPT.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine;
using Xunit;

/// <summary>The hero shop, opened from the HUD as a player does (heroe/clave1 has 300 hero coins).</summary>
public class TiendaTests {

	// Logs in and opens the hero shop with the HUD's button.
	static SpecialShop Abrir(Action<JsonNode> cambiarDatos = null) {
		// The edit runs on the server's data before login, so a test can change the account's
		// fields or the offers it will be shown.
		Partida.Nueva(cambiarDatos);
		Partida.Entrar("heroe", "clave1");
		Tocar("<heroShop>");
		Partida.Hasta(() => Partida.EnPantalla("<titleHeroShop>"), 1f);
		return GUIController.heroShop;
	}

	static void Jugador(JsonNode datos, string campo, string valor) {
		// Only the first account's player table is changed, and values are written as strings.
		datos["cuentas"][0]["tablas"]["player"][campo] = valor;
	}

	/// <summary>Clicks the centre of the n-th drawn element with this text (the shop's buttons are labelled apart).</summary>
	static void Tocar(string texto, int n = 0) {
		// The error names the index as well, since shop tests click the second or fourth of
		// several INFO buttons.
		var e = GUI.drawn.Where(d => d.text == texto).ElementAtOrDefault(n)
			?? throw new InvalidOperationException("No \"" + texto + "\" (" + n + ") on screen:\n" + Engine.Screen());
		Engine.Click(e.rect.x + e.rect.width / 2, e.rect.y + e.rect.height / 2);
		Engine.Frames(2);
	}

	static void Comprar(string boton) {
		Tocar(boton);
		Tocar("ACCEPT");
	}

	static void EnServidor(string tabla, string id, string valor) {
		// Polls for up to three seconds, because the row is saved after the click returns.
		Partida.Hasta(() => Partida.Fila("heroe", tabla, id) == valor, 3f);
	}

	// The registry records or mails (lista "registros" or "correos") whose title or subject holds
	// this text, as the server keeps them, once they arrive.
	static List<JsonNode> Anotados(string lista, string titulo) {
		List<JsonNode> hallados = null;
		Partida.Hasta(() => {
			try {
				// Reading while the server is writing can fail to parse. The catch counts that as
				// not found yet, and the poll tries again. Records are matched on titulo and mails
				// on asunto.
				hallados = JsonNode.Parse(File.ReadAllText(Partida.datos))[lista].AsArray()
					.Where(r => ((string)r["titulo"] ?? (string)r["asunto"]).Contains(titulo)).ToList();
			} catch (Exception) { return false; }
			return hallados.Count > 0;
		}, 3f);
		return hallados;
	}

	/// <summary>
	/// Unix seconds, the unit written into boostCoinsDays below.
	/// </summary>
	static int Ahora() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

	[Fact]
	public void ComprarUnObjetoYUnBoostConHeroCoins() {
		Abrir();
		Assert.True(Partida.EnPantalla("Sword"));
		Assert.False(Partida.EnPantalla("Helmet"));	// the account holds its maximum of helmets

		// Hero coins fall from 300 to 280 for the potion, then to 250 for the boost, which sets 2
		// days of experience boost.
		Tocar("INFO", 0);
		Comprar("BUY ITEM");
		Assert.Equal(4, ItemsControl.instance.items[0].cantidad);
		EnServidor("items", "0", "4*0");
		EnServidor("player", "playerHeroCoins", "280");
		Assert.Equal("Se ha comprado el siguiente item: Health Potion", (string)Anotados("registros", "Completado: Compra de Item por Hero Shop")[0]["descripcion"]);

		Tocar("Boosts");
		Tocar("INFO", 0);
		Comprar("BUY ITEM");
		Assert.Equal(2, PlayerController.boostExpDaysLeft);
		EnServidor("player", "playerHeroCoins", "250");
		Anotados("registros", "Completado: Compra de Boost por Hero Shop");

		// The boost at INFO 1 reports 2 days left and draws no BUY ITEM.
		Tocar("INFO", 1);
		Assert.True(Partida.EnPantalla("Boost already activated: 2 days left"));
		Assert.False(Partida.EnPantalla("BUY ITEM"));
	}

	[Fact]
	public void SinHeroCoinsSuficientesSeRechazaLaCompra() {
		// With 10 hero coins the potion is refused, and neither the coins nor the count of 3
		// change.
		Abrir(d => Jugador(d, "playerHeroCoins", "10"));
		Tocar("INFO", 0);
		Tocar("BUY ITEM");
		Assert.True(Partida.EnPantalla("You do not have enough coins to buy \"Health Potion\""));
		Tocar("OK");
		Assert.Equal(10, PlayerController.instance.GetPlayerHeroCoins());
		Assert.Equal(3, ItemsControl.instance.items[0].cantidad);
	}

	[Fact]
	public void ComprarUnaSkinLaQuitaDeLaListaYGuardaElHeroe() {
		Abrir();
		Tocar("Skins");
		Assert.True(Partida.EnPantalla("Elite") && Partida.EnPantalla("White"));
		Tocar("INFO", 0);
		// The skin costs 120 (300 to 180). Hero 0 stays selected, and its row becomes "0*1*1". On
		// the next frame Elite leaves the list while White stays.
		Comprar("BUY SKIN");
		Assert.True(Heroes.instance.heroes[0].heroesModelos[1].modeloComprado);
		Assert.Equal(0, Heroes.instance.heroeSeleccionado);
		EnServidor("heroes", "0", "0*1*1");
		EnServidor("player", "playerHeroCoins", "180");
		Anotados("registros", "Completado: Compra de Skin por Hero Shop");
		Engine.Frame();
		Assert.False(Partida.EnPantalla("Elite"));
		Assert.True(Partida.EnPantalla("White"));
	}

	[Fact]
	public void ComprarUnaOfertaEntregaCadaParte() {
		Abrir();
		Tocar("<offersIcon>");
		Assert.True(Partida.EnPantalla("Starter Bundle"));
		Tocar("INFO", 0);
		// The bundle adds one potion (3 to 4) and one of item 1, for 150 hero coins.
		Comprar("BUY BUNDLE");
		Assert.Equal(4, ItemsControl.instance.items[0].cantidad);
		Assert.Equal(1, ItemsControl.instance.items[1].cantidad);
		EnServidor("items", "1", "1*0");
		EnServidor("player", "playerHeroCoins", "150");
		Anotados("registros", "Completado: Compra de Oferta");
	}

	[Fact]
	public void UnaOfertaConHeroeYSkinLosDesbloqueaYGuardaLosDos() {
		// The edited offer must unlock hero 1's model 0 and hero 0's model 1 and grant a 4-day
		// coins boost, and both heroes' rows are saved.
		Abrir(d => d["ofertas"][0]["items"] = new JsonArray("heroOrSkin*0*1*0", "heroOrSkin*0*0*1", "boost*4*0*0"));
		Tocar("<offersIcon>");
		Tocar("INFO", 0);
		Comprar("BUY BUNDLE");
		Assert.True(Heroes.instance.heroes[1].heroesModelos[0].modeloComprado);
		Assert.True(Heroes.instance.heroes[0].heroesModelos[1].modeloComprado);
		Assert.Equal(4, PlayerController.boostCoinsDaysLeft);
		EnServidor("heroes", "1", "-1*1*0");
		EnServidor("heroes", "0", "0*1*1");
		EnServidor("player", "playerHeroCoins", "150");
	}

	[Fact]
	public void ComprarUnPaqueteDeHeroCoinsNoAnadeNada() {
		var tienda = Abrir();
		Tocar("Coins");
		// Pressing a coins package adds nothing by itself; the count is still 300 a second later.
		Tocar("$4.99");
		Engine.Wait(1f);
		Assert.Equal(300, PlayerController.instance.GetPlayerHeroCoins());

		// PayPal: the server never confirms the payment; a report and a cancel send their mails and records.
		tienda.gameObject.SendMessage("PaypalPayment", 1);
		Engine.Wait(1f);
		tienda.gameObject.SendMessage("PaypalReportError");
		tienda.gameObject.SendMessage("PaypalCancelPayment");
		Anotados("registros", "Pago Reportado: Paypal Payment");
		Anotados("registros", "Pago Cancelado: Paypal Payment");
		// The report mail goes to administrador and the cancel mail to the account's own address,
		// while coins stay at 300 in game and on the server.
		Assert.Equal("administrador", (string)Anotados("correos", "PayPal method: Pago Reportado")[0]["para"]);
		Assert.Equal("heroe@example.com", (string)Anotados("correos", "PayPal method: Canceled")[0]["para"]);
		Assert.Equal(300, PlayerController.instance.GetPlayerHeroCoins());
		Assert.Equal("300", Partida.Fila("heroe", "player", "playerHeroCoins"));
	}

	[Fact]
	public void UnaCompraDelMarketConOtraClaveSeRechaza() {
		Abrir();
		Tocar("Coins");
		Tocar("$4.99");
		// A market purchase event for package 1 arriving after the $4.99 press is refused with a
		// message, an error record naming that package's id, and a mail.
		StoreEvents.OnMarketPurchase(MuffinRushAssets.paquetesHeroCoins[1], "payload", new Dictionary<string, string>());
		Engine.Frame();
		Assert.True(Partida.EnPantalla("There has been a problem with the purchase"));
		Assert.Equal(300, PlayerController.instance.GetPlayerHeroCoins());
		Assert.Equal("Se ha producido un error en la compra de hero coins, se ha intentado comprar " + MuffinRushAssets.paquetesHeroCoins[1].ItemId,
			(string)Anotados("registros", "Error: Compra Hero Coins")[0]["descripcion"]);
		Anotados("correos", "Fallo en compra de Hero Coins");
	}

	[Fact]
	public void UnBoostActivoMuestraSusDiasYLosDeExperienciaSeOcultanEnElNivelMaximo() {
		// boostCoinsDays is set to now plus two days and an hour, which the shop shows as 3 days
		// left, so a part day counts as a whole one. At level 30, Exp x2 is not listed.
		Abrir(d => { Jugador(d, "playerLevel", "30"); Jugador(d, "boostCoinsDays", "" + (Ahora() + 2 * 86400 + 3600)); });
		Tocar("Boosts");
		Assert.False(Partida.EnPantalla("Exp x2"));
		Tocar("INFO", 0);	// coins, 2 days
		Assert.True(Partida.EnPantalla("Boost already activated: 3 days left"));
		Assert.False(Partida.EnPantalla("BUY ITEM"));
		Tocar("Boosts");
		Tocar("INFO", 3);	// items, 2 days
		// The items boost is not active, so its BUY ITEM is drawn.
		Assert.True(Partida.EnPantalla("BUY ITEM"));
	}
}
