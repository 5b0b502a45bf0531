/*
 * Combat tests run in the loaded world or on bare characters. Mundo enters a scene, characters are
 * found by name, and their components are reached through CharInvo.mainPlayer. Input comes from
 * Engine.Touch, Key and Click, while Engine.Frame, Frames and Wait advance the simulated clock.
 * Results are read from CharSpec values, drawn GUI textures and rows on the test server. The later
 * tests check the damage, critical, effect, aggro and loot rules, with the expected numbers worked
 * out beside them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class CombateTests {

	/// <summary>
	/// Each call looks the object up again, so once it is destroyed these give null.
	/// </summary>
	static GameObject Jugador { get { return GameObject.Find("MainPlayer"); } }
	static GameObject Goblin { get { return GameObject.Find("Goblin"); } }
	static CharSpec Spec(GameObject raiz) { return raiz.GetComponent<CharInvo>().charSpec; }
	/// <summary>
	/// Combat components sit on the object CharInvo.mainPlayer points to, not on the root found by
	/// name.
	/// </summary>
	static T Del<T>(GameObject raiz) { return raiz.GetComponent<CharInvo>().mainPlayer.GetComponent<T>(); }
	static EffectsControl Efectos { get { return GameObject.Find("ControlEfectos").GetComponent<EffectsControl>(); } }

	/// <summary>
	/// The callback lets a test edit the server's seed JSON before login; the extra frame runs once
	/// the world is entered.
	/// </summary>
	static void Mundo(string usuario = "heroe", string clave = "clave1", Action<JsonNode> datos = null) {
		Partida.Nueva(datos);
		Partida.Entrar(usuario, clave);
		Engine.Frame();
	}

	// Width of the last drawn texture with that image, e.g. how full a bar is.
	static float Ancho(string imagen) { return GUI.drawn.Last(d => d.text == "<" + imagen + ">").rect.width; }

	/// <summary>
	/// Two touches with a frame after each; the first test shows this sets the target and starts
	/// the walk to it.
	/// </summary>
	static void TocarDosVeces(string nombre) {
		Engine.Touch(nombre); Engine.Frame();
		Engine.Touch(nombre); Engine.Frame();
	}

	/// <summary>
	/// Puts quien the given distance behind a on the z axis, then runs a frame so triggers and AI
	/// see the new position.
	/// </summary>
	static void Junto(GameObject quien, GameObject a, float distancia) {
		quien.transform.position = a.transform.position + new Vector3(0f, 0f, -distancia);
		Engine.Frame();
	}

	// ---------------------------------------------------------------- jobs

	[Fact]
	public void TocarAlGoblinDosVecesLlevaAlJugadorAPegarleUnaVezCadaVelocidadDeAtaque() {
		// Hits are counted below by watching the cooldown, which only a new hit raises; with 1.2 s
		// per hit, 360 frames give five or six.
		Mundo();
		var ataque = Del<BasicAtack>(Jugador);
		var goblin = Goblin;
		TocarDosVeces("Goblin");
		Assert.Same(goblin, ataque.objetivo);
		Assert.True(ataque.moveToObjetive);

		Partida.Hasta(() => ataque.enCombate, 10f);
		Vector3 hacia = (goblin.transform.position - Jugador.transform.position).normalized;
		Assert.True(Vector3.Distance(Jugador.transform.position, goblin.transform.position) < ataque.meleeRange);
		Engine.Wait(0.5f);
		Assert.True(Vector3.Dot(Jugador.transform.forward, hacia) > 0.95f);
		// A narrower target bar means the goblin has already lost life.
		Assert.True(Ancho("mi_barraObjetivoBar") < 270f);

		// Each hit restarts the cooldown at velocidadAtaque (1.2 s) and wins 10 fury.
		int golpes = 0;
		float anterior = ataque.cooldown, furia = Spec(Jugador).furiaActual;
		for (int i = 0; i < 360; i++) {
			Engine.Frame();
			if (ataque.cooldown > anterior) golpes++;
			anterior = ataque.cooldown;
		}
		Assert.InRange(golpes, 5, 6);
		// Fury is capped at 100, e.g. 40 before and 6 hits give min(40 + 60, 100) = 100.
		Assert.Equal(Math.Min(furia + 10 * golpes, 100f), Spec(Jugador).furiaActual);
	}

	[Fact]
	public void ElNigromanteLanzaUnProyectilQueVuelaHastaSuObjetivo() {
		// The heroes rows are edited before login so the player enters as another hero, whose
		// melee range of 9 makes it attack from afar.
		Mundo(datos: d => {
			var heroes = d["cuentas"][0]["tablas"]["heroes"];
			heroes["0"] = "-1*1*0";
			heroes["1"] = "0*1*0";
		});
		Assert.Equal(9f, Del<BasicAtack>(Jugador).meleeRange);
		TocarDosVeces("Goblin");
		Partida.Hasta(() => GameObject.Find("BolaSombria-25") != null, 10f);
		var bola = GameObject.Find("BolaSombria-25");
		Assert.Same(Goblin, bola.GetComponent<Proyectile>().objetivo);
		float distancia = Vector3.Distance(bola.transform.position, Goblin.transform.position);
		Engine.Frames(5);
		// bola == null also accepts a projectile that arrived and was destroyed within those five
		// frames.
		Assert.True(bola == null || Vector3.Distance(bola.transform.position, Goblin.transform.position) < distancia);
		Partida.Hasta(() => bola == null, 2f);
	}

	[Fact]
	public void ElGoblinDevuelveLosGolpesLanzaSusHabilidadesMuereYRepartePremiosEnElJuegoYElServidor() {
		Mundo();
		var goblin = Goblin;
		var jugador = Spec(Jugador);
		int monedas = PlayerController.instance.GetPlayerCoins(), experiencia = PlayerController.instance.GetPlayerExp();
		int[] objetos = ItemsControl.instance.items.Select(i => i.cantidad).ToArray();
		var efectosRecibidos = new HashSet<string>();
		var estadosJugador = new HashSet<AnimationController.Estados>();
		var estadosGoblin = new HashSet<AnimationController.Estados>();
		Assert.Equal(AnimationController.Estados.stand, Del<AnimationController>(Jugador).ReadState());
		TocarDosVeces("Goblin");
		// The condition also samples, each frame, the player's active effects and both animation
		// states, and ends when the goblin dies or after 60 s.
		Partida.Hasta(() => {
			foreach (var e in Del<CharEffects>(Jugador).effects) if (e != null && e.activado) efectosRecibidos.Add(e.name);
			estadosJugador.Add(Del<AnimationController>(Jugador).ReadState());
			estadosGoblin.Add(Del<AnimationController>(goblin).ReadState());
			return Spec(goblin).playerMuerto;
		}, 60f);

		// The animations followed the fight, and the death is not left.
		Assert.Superset(new HashSet<AnimationController.Estados> { AnimationController.Estados.walk, AnimationController.Estados.enBatalla, AnimationController.Estados.basicAtack, AnimationController.Estados.basicAtackCritic }, estadosJugador);
		Assert.Superset(new HashSet<AnimationController.Estados> { AnimationController.Estados.enBatalla, AnimationController.Estados.basicAtack, AnimationController.Estados.habilidad1 }, estadosGoblin);
		var animacion = Del<AnimationController>(goblin);
		Assert.Equal(AnimationController.Estados.morir, animacion.ReadState());
		Assert.True(Del<Animation>(goblin).IsPlaying("morir"));
		// Once dead, a request to stand is ignored and the death state stays.
		animacion.ChangeState(AnimationController.Estados.stand);
		Assert.Equal(AnimationController.Estados.morir, animacion.ReadState());

		// It hit back and cast its skills (their effects reached the player and itself).
		Assert.True(Ancho("mi_statsBarLive") < 240f || jugador.vidaActual < jugador.vidaTotal);
		Assert.Contains(Spec(goblin).habilidades, h => h.enReespawn);
		Assert.NotEmpty(efectosRecibidos.Intersect(new[] { "Poisoned", "Stunned", "Silenced" }));
		// The loot: goblin level 5, 5 coins and 10 experience, each times 0.7 to 1.3.
		Assert.InRange(PlayerController.instance.GetPlayerCoins() - monedas, 17, 32);
		Assert.InRange(PlayerController.instance.GetPlayerExp() - experiencia, 35, 65);
		// Half a second lets the writes reach the server before its rows are compared.
		Engine.Wait(0.5f);
		Assert.Equal("" + PlayerController.instance.GetPlayerCoins(), Partida.Fila("heroe", "player", "playerCoins"));
		Assert.Equal("" + PlayerController.instance.GetPlayerExp(), Partida.Fila("heroe", "player", "playerExp"));
		// Only items whose amount changed are checked, each row starting with the new amount and
		// "*".
		foreach (var item in ItemsControl.instance.items)
			if (item.cantidad != objetos[item.idUnico]) Assert.StartsWith(item.cantidad + "*", Partida.Fila("heroe", "items", "" + item.idUnico));
		Engine.Wait(5f);
		// Five seconds later the dead goblin is removed.
		Assert.True(goblin == null);
	}

	[Fact]
	public void ElGoblinVeAlJugadorQueEntraLoPersigueLoDejaSiSeAlejaYSeCuraFueraDeCombate() {
		Mundo();
		var goblin = Goblin;
		var ataque = Del<BasicAtack>(goblin);
		var vista = goblin.transform.FindChild("AI").GetComponent<SphereCollider>();
		Vector3 inicio = goblin.transform.position;
		// At 7 units the player is inside the goblin's 25-unit sight, so it takes the player as
		// target at once.
		Junto(Jugador, goblin, 7f);
		Assert.Same(Jugador, ataque.objetivo);
		Assert.Equal(25f, vista.radius);
		Partida.Hasta(() => ataque.enCombate, 10f);
		Assert.True(Spec(Jugador).vidaActual < Spec(Jugador).vidaTotal);

		Spec(goblin).vidaActual = 100f;
		Jugador.transform.position = new Vector3(0f, 0f, -20f);
		Engine.Frame();
		// At 20 units away the chase ends: no target, and the sight shrinks to 8.
		Assert.Null(ataque.objetivo);
		Assert.Equal(8f, vista.radius);
		// Back home, and healing an eighth of its life a second once ten seconds pass without hits.
		Assert.Equal(inicio, goblin.GetComponent<Movement>().transformMovement);
		Engine.Wait(10f);
		// Worked: the goblin has 400 life, so an eighth is 50 a second; from 100, six ticks reach
		// 400, and seven more seconds leave it full.
		Assert.InRange(Spec(goblin).vidaActual, 100f, 130f);
		Engine.Wait(7f);
		Assert.Equal(400f, Spec(goblin).vidaActual);
		// Idle, it wanders around its home at half speed.
		Partida.Hasta(() => Vector3.Distance(goblin.transform.position, inicio) > 1f, 20f);
		Assert.Equal(2f, Spec(goblin).velocidadMovimiento);
	}

	[Fact]
	public void LaPocionMuestraSuIconoCuraCadaSegundoYSuCambioTerminaConSuDuracion() {
		Mundo();
		var spec = Spec(Jugador);
		spec.vidaActual = 200f;
		float regeneracion = spec.regVida;
		var pocion = GUI.drawn.Last(d => d.text == "<potionHealth>").rect;
		// Clicks the centre of the last drawn potion icon.
		Engine.Click(pocion.x + pocion.width / 2, pocion.y + pocion.height / 2);
		Engine.Frames(3);
		Assert.True(Partida.EnPantalla("<Healing>"));
		Assert.Equal(regeneracion + 4f, spec.regVida);
		Engine.Wait(6f);
		Assert.False(Partida.EnPantalla("<Healing>"));
		Assert.Equal(regeneracion, spec.regVida);
		// At least 20 life a second for six seconds: 200 + 120 = 320.
		Assert.True(spec.vidaActual >= 200f + 6 * 20f);
	}

	/// <summary>The player beside the goblin, its target, without basic hits nor critical ones; the
	/// goblin casts nothing unless told.</summary>
	static void JuntoAlGoblinSinGolpes() {
		Mundo();
		// The steps keep hits out of the test: no skills or criticals, and the touch comes before
		// the player's attack is switched off so the goblin is still targeted.
		Spec(Goblin).probabilidadHabilidades = 0f;
		Spec(Goblin).golpeCritico = 0f;
		Spec(Jugador).golpeCritico = 0f;
		Spec(Jugador).furiaActual = 100f;
		Junto(Jugador, Goblin, 2f);
		Engine.Touch("Goblin");
		Del<BasicAtack>(Jugador).activado = false;
		// A cooldown of 100 s keeps the goblin from hitting back, and zero regeneration keeps the
		// player's life fixed, so any change to it comes from spells.
		Del<BasicAtack>(Goblin).cooldown = 100f;
		Spec(Jugador).regVida = 0f;
		Engine.Frame();
	}

	[Fact]
	public void ElGiroDelGuerreroJuntoAlGoblinLeQuitaVidaAlEntrarYCadaSegundoQueSigue() {
		JuntoAlGoblinSinGolpes();
		var goblin = Spec(Goblin);
		float ancho = Ancho("mi_barraObjetivoBar"), vida = Spec(Jugador).vidaActual;
		Engine.Key(KeyCode.Q);
		Engine.Frames(3);
		// The spin costs 20 fury, 100 down to 80.
		Assert.Equal(80f, Spec(Jugador).furiaActual);
		// Half the attack (45) against armour 10, on entering and again each second while it stays.
		Assert.Equal(400f - 20.4545f, goblin.vidaActual, 2);
		Assert.True(Ancho("mi_barraObjetivoBar") < ancho);
		Engine.Wait(0.9f);
		Assert.Equal(400f - 20.4545f, goblin.vidaActual, 2);
		Engine.Wait(0.2f);
		// No tick at 0.9 s, a second at 1.1 s; after 9.1 s ten ticks have landed in all.
		Assert.Equal(400f - 2 * 20.4545f, goblin.vidaActual, 2);
		Engine.Wait(8f);
		Assert.Equal(400f - 10 * 20.4545f, goblin.vidaActual, 1);
		Assert.Equal(vida, Spec(Jugador).vidaActual);
	}

	[Fact]
	public void UnaEntradaDeEntrarActuaUnaVezMientrasSigueYUnaDeSalirAlSalir() {
		JuntoAlGoblinSinGolpes();
		var goblin = Spec(Goblin);
		var giro = GlobalCollision.instance.colisiones.Single(c => c.nObjetoColision == "H_TorbellinoElectrico");
		giro.tipoColision = GlobalCollision.Colisiones.TipoColision.enter;
		Engine.Key(KeyCode.Q);
		Engine.Wait(3f);
		// An enter entry acts only once, so three seconds inside still cost one tick.
		Assert.Equal(400f - 20.4545f, goblin.vidaActual, 2);

		giro.tipoColision = GlobalCollision.Colisiones.TipoColision.exit;
		// Stepping 5 units back, 7 from the goblin, leaves the spin's area, so the exit entry acts
		// once.
		Jugador.transform.position += new Vector3(0f, 0f, -5f);
		Engine.Frame();
		Assert.Equal(400f - 2 * 20.4545f, goblin.vidaActual, 2);
	}

	[Fact]
	public void CadaHechizoDanaSoloAlOtroBandoYElBeneficiosoAlSuyo() {
		JuntoAlGoblinSinGolpes();
		var goblin = Spec(Goblin);
		var jugador = Spec(Jugador);
		float vida = jugador.vidaActual;
		// The goblin's earthquake hurts the player (25 * 0.6 against its armour), not the goblin.
		float terremoto = 15f * 100f / (100f + jugador.armadura);
		var hechizosGoblin = Goblin.transform.FindChild("HabilidadesMethods").GetComponent<EnemySpells>();
		hechizosGoblin.StartCoroutine("H_Terremoto_DemonBoss", Del<CharSpec>(Goblin).gameObject);
		Engine.Frames(2);
		Assert.Equal(vida - terremoto, jugador.vidaActual, 2);
		Assert.Equal(400f, goblin.vidaActual);

		// The warrior's arcane doom hurts the goblin (magic 40 against 10) and silences it, shown
		// beside its bar; the player stays whole.
		Engine.Key(KeyCode.W);
		Engine.Frames(3);
		// Worked: 40 × 100 / 110 = 36.3636.
		Assert.Equal(400f - 36.3636f, goblin.vidaActual, 2);
		Assert.True(goblin.silenciado);
		Assert.True(Partida.EnPantalla("<Silenced>"));
		Assert.Equal(vida - terremoto, jugador.vidaActual, 2);

		// The goblin's howl is beneficial: it heals the goblin (spell power 20 * 2), not the player.
		goblin.vidaActual = 300f;
		hechizosGoblin.StartCoroutine("H_GritoInfernal_DemonBoss", Del<CharSpec>(Goblin).gameObject);
		Engine.Frames(2);
		// A beneficial spell on its caster: 300 + 20 × 2 = 340.
		Assert.Equal(340f, goblin.vidaActual, 2);
		Assert.Equal(vida - terremoto, jugador.vidaActual, 2);
	}

	[Fact]
	public void ElDobleGolpeTomaAlAzarAUnJugadorEnVistaYDejaLibreLaHabilidad() {
		JuntoAlGoblinSinGolpes();
		var ataque = Del<BasicAtack>(Goblin);
		// Twenty random draws must include the only player in sight.
		Assert.Contains(Jugador, Enumerable.Range(0, 20).Select(_ => ataque.ObjetivoAleatorio()));
		var hechizos = Goblin.transform.FindChild("HabilidadesMethods").GetComponent<EnemySpells>();
		// The prefab is replaced with one the scene has, so the spell has something to spawn.
		hechizos.H_BarbarianDouble = Engine.Prefab("VisualCuracion");
		hechizos.StartCoroutine("H_Barbarian_Double", Del<CharSpec>(Goblin).gameObject);
		Engine.Frame();
		// The skill slot is busy just after the cast and free again by 2.5 s.
		Assert.False(Spec(Goblin).HabilidadesActivas());
		Engine.Wait(2.5f);
		Assert.True(Spec(Goblin).HabilidadesActivas());
	}

	[Fact]
	public void LaTormentaSinObjetivoCaeDondeEstaQuienLaLanza() {
		Mundo();
		var hechizos = Goblin.transform.FindChild("HabilidadesMethods").GetComponent<EnemySpells>();
		hechizos.H_TormentaElectrica = Engine.Prefab("VisualCuracion");
		// The goblin has no target, so the storm has only its caster's position to fall on.
		Assert.Null(Del<BasicAtack>(Goblin).objetivo);
		hechizos.StartCoroutine("TormentaElectica", Del<CharSpec>(Goblin).gameObject);
		Engine.Wait(3.7f);
		Assert.NotNull(GameObject.Find("VisualCuracion-25"));
	}

	[Fact]
	public void CambiarAmbienteFundeNieblaLuzYSolYCambiaLaMusica() {
		Mundo();
		var sol = GameObject.Find("Sol").GetComponent<Light>();
		Engine.Wait(10f);
		Assert.Equal("citadelTheme", SceneSoundControl.instance.cancionActual.name);
		AmbientController.instance.CambiarAmbiente("Exterior");
		Assert.Equal(SceneSoundControl.ListasNames.listaExterior, SceneSoundControl.instance.listaActual);
		Assert.Equal("fieldsTheme", SceneSoundControl.instance.cancionActual.name);
		Engine.Wait(1f);
		// One second into the fade, intensity and fog are between their start and end values.
		Assert.InRange(sol.intensity, 0.61f, 0.9f);
		Assert.InRange(RenderSettings.fogColor.r, 0.31f, 0.6f);
		Assert.Equal("cieloBosque", RenderSettings.skybox.name);
		AmbientController.instance.CambiarAmbiente("Nowhere");
		// An unknown name is ignored and the target stays Exterior.
		Assert.Equal("Exterior", AmbientController.instance.ambienteObjetivo.name);
	}

	[Fact]
	public void LaPresenciaDelJugadorDespiertaInvocadoresYMuestraLoCercano() {
		Mundo();
		Engine.Frames(2);
		var invocador = GameObject.Find("InvocadorGoblins").GetComponent<InvocarEnemigo>();
		Assert.True(invocador.enabled);
		Assert.NotNull(GameObject.Find("Goblin(Clone)"));
		Assert.NotNull(GameObject.Find("Guardia"));
		Assert.True(GameObject.Find("Estandarte").GetComponent<MeshRenderer>().enabled);

		// The point (200, 0, 200) is out of range of the spawner, guard and banner.
		Jugador.transform.position = new Vector3(200f, 0f, 200f);
		Engine.Frames(2);
		Assert.Null(GameObject.Find("Guardia"));
		Assert.False(GameObject.Find("Estandarte").GetComponent<MeshRenderer>().enabled);
		// Out of range, its goblins leave once idle and the spawner sleeps.
		Partida.Hasta(() => !invocador.enabled, 30f);
		Assert.Null(GameObject.Find("Goblin(Clone)"));
		Jugador.transform.position = Vector3.zero;
		Engine.Frames(2);
		Assert.NotNull(GameObject.Find("Goblin(Clone)"));
	}

	// ---------------------------------------------------------------- rules

	/// <summary>A bare character outside any scene: root with CharInvo, model with CharSpec.</summary>
	static CharSpec Personaje(Action<CharSpec> valores = null) {
		// Life of 10000 keeps every hit in the tests from killing it; the callback runs before
		// CharInvo is added and before the frame.
		var raiz = new GameObject("Muneco");
		var modelo = new GameObject("Modelo");
		modelo.transform.SetParent(raiz.transform, false);
		var spec = modelo.AddComponent<CharSpec>();
		spec.vidaTotal = 10000f;
		valores?.Invoke(spec);
		raiz.AddComponent<CharInvo>();
		Engine.Frame();
		return spec;
	}

	[Fact]
	public void DamageReceivedAplicaDefensasTiposEscudoYEsquiva() {
		Partida.Nueva();
		var fisico = CharSpec.Habilidades.DamageTypes.fisico;
		var magico = CharSpec.Habilidades.DamageTypes.magico;
		var mixto = CharSpec.Habilidades.DamageTypes.mixto;
		var puro = CharSpec.Habilidades.DamageTypes.puro;
		var spec = Personaje(s => { s.armadura = 25f; s.defensaMagica = 100f; });
		// Worked: physical 50 × 100 / 125 = 40 and magic 80 × 100 / 200 = 40; mixed takes the
		// larger reduced part, so (60, 40) gives 48 against 20.
		Assert.Equal(40f, spec.DamageReceived(50f, 80f, 0f, fisico, false));
		Assert.Equal(40f, spec.DamageReceived(50f, 80f, 0f, magico, false));
		Assert.Equal(40f, spec.DamageReceived(50f, 80f, 0f, mixto, false));
		Assert.Equal(48f, spec.DamageReceived(60f, 40f, 0f, mixto, false));
		// Pure gives the larger part unreduced, 80; true in the last argument leaves physical
		// unreduced, 50. The sum is 298.
		Assert.Equal(80f, spec.DamageReceived(50f, 80f, 0f, puro, false));
		Assert.Equal(50f, spec.DamageReceived(50f, 80f, 0f, fisico, true));
		Assert.Equal(10000f - 298f, spec.vidaActual);

		spec.escudoActual = 30f;
		// 40 damage: the shield of 30 takes 30, life loses 10, 298 + 10 = 308.
		Assert.Equal(40f, spec.DamageReceived(50f, 0f, 0f, fisico, false));
		Assert.Equal(0f, spec.escudoActual);
		Assert.Equal(10000f - 308f, spec.vidaActual);

		spec.esquivar = 100f;
		Assert.Equal(0f, spec.DamageReceived(500f, 500f, 100f, puro, true));
		spec.esquivar = 0f;
		// A 100 chance in the third argument doubles the hit: 10000 becomes 20000, killing it, and
		// after death damage is 0.
		Assert.Equal(20000f, spec.DamageReceived(10000f, 0f, 100f, puro, true));
		Assert.True(spec.playerMuerto);
		Assert.Equal(0f, spec.DamageReceived(10f, 0f, 0f, puro, true));
	}

	[Fact]
	public void ElCriticoEntraConLaTiradaHastaGolpeCriticoYElGolpeDaLifestealYFuria() {
		Mundo();
		var jugador = Spec(Jugador);
		jugador.golpeCritico = 100f; jugador.lifesteal = 10f; jugador.regVida = 0f; jugador.vidaActual = 300f;
		var goblin = Spec(Goblin);
		goblin.armadura = 25f; goblin.ataque = 0f; goblin.probabilidadHabilidades = 0f; goblin.golpeCritico = 0f;
		Junto(Jugador, Goblin, 2f);
		TocarDosVeces("Goblin");
		Partida.Hasta(() => goblin.vidaActual < goblin.vidaTotal, 3f);
		// Attack 45 against armour 25 is 36, doubled by the critical.
		Assert.Equal(goblin.vidaTotal - 72f, goblin.vidaActual, 3);
		Assert.Equal(307.2f, jugador.vidaActual, 3);
		Assert.Equal(10f, jugador.furiaActual);
		Assert.Equal(AnimationController.Estados.basicAtackCritic, Del<AnimationController>(Jugador).ReadState());
	}

	// One-shot entries of effect 5 (armour) with the extra power of each damage type.
	[Theory]
	[InlineData(CharSpec.Habilidades.DamageTypes.fisico, 40f, 20f, 40f)]
	[InlineData(CharSpec.Habilidades.DamageTypes.magico, 40f, 20f, 30f)]
	[InlineData(CharSpec.Habilidades.DamageTypes.mixto, 40f, 20f, 40f)]
	[InlineData(CharSpec.Habilidades.DamageTypes.mixto, 20f, 20f, 30f)]
	[InlineData(CharSpec.Habilidades.DamageTypes.puro, 40f, 20f, 20f)]
	public void AplicarPoderExtraSumaLaParteDelAtributoDelTipo(CharSpec.Habilidades.DamageTypes tipo, float ataque, float poder, float armadura) {
		// Worked: armour 20 plus half the attribute: physical 20 + 20 = 40, magic 20 + 10 = 30,
		// mixed from the larger (40 → 40, 20 → 30), and pure adds nothing.
		Mundo();
		var plantilla = Efectos.effects[5];
		plantilla.effectsControl[0].damageType = tipo;
		plantilla.effectsControl[0].porcentajeExtra = 0.5f;
		var spec = Spec(Goblin);
		float antes = spec.armadura;
		Del<CharEffects>(Goblin).GenerarEfecto(plantilla, 1, ataque, poder, 0f);
		Engine.Frames(3);
		Assert.Equal(antes + armadura, spec.armadura);
		Engine.Wait(6.1f);
		Assert.Equal(antes, spec.armadura);
	}

	[Fact]
	public void SoloElAturdimientoMasRecienteQuitaElAturdimiento() {
		Mundo();
		var spec = Spec(Goblin);
		var efectos = Del<CharEffects>(Goblin);
		efectos.GenerarEfecto(Efectos.effects[2], 1, 0f, 0f, 0f);
		Engine.Wait(1f);
		efectos.GenerarEfecto(Efectos.effects[2], 1, 0f, 0f, 0f);
		Engine.Wait(1.5f);
		// Stuns at 0 s and 1 s: at 2.5 s it is still held and at 3.5 s free, so only the later
		// stun's end frees it.
		Assert.True(spec.pararMovimiento);
		Engine.Wait(1f);
		Assert.False(spec.pararMovimiento);

		// Each character counts its own stuns: the player's takes nothing from the goblin's.
		efectos.GenerarEfecto(Efectos.effects[2], 1, 0f, 0f, 0f);
		Engine.Wait(1f);
		Del<CharEffects>(Jugador).GenerarEfecto(Efectos.effects[2], 1, 0f, 0f, 0f);
		Engine.Wait(1.5f);
		// The player's stun does not extend the goblin's, which ends on time.
		Assert.False(spec.pararMovimiento);
	}

	[Fact]
	public void LaBarraDeConsumiblesLlevaSoloLosQueTienenEfecto() {
		Mundo();
		ItemsControl.instance.items[0].objetoConEfecto = false;
		ItemsControl.instance.items[1].cantidad = 1;
		ItemsControl.instance.ActualizarConsumibles();
		// Item 0 has no effect and leaves; item 1 now has an amount and appears.
		Assert.Equal(new[] { "Mana Potion" }, ItemsControl.instance.itemsConsumibles.Select(i => i.name));
	}

	[Fact]
	public void LosEfectosOcupanElHuecoLibreMasAltoReusanLosTerminadosYSobranDe24() {
		Mundo();
		var efectos = Del<CharEffects>(Goblin);
		efectos.GenerarEfecto(Efectos.effects[2], 1, 0f, 0f, 0f);
		efectos.GenerarEfecto(Efectos.effects[5], 1, 0f, 0f, 0f);
		// Slots fill from 23 downward: the stun at 23, rage at 22.
		Assert.Equal("Stunned", efectos.effects[23].name);
		Assert.Equal("Rage", efectos.effects[22].name);
		Engine.Wait(3.5f);
		Assert.False(efectos.effects[23].activado);
		efectos.GenerarEfecto(Efectos.effects[3], 1, 0f, 0f, 0f);
		// The ended stun's slot 23 is reused by the silence.
		Assert.Equal("Silenced", efectos.effects[23].name);

		for (int i = 0; i < 23; i++) efectos.GenerarEfecto(Efectos.effects[1], 1, 0f, 0f, 0f);
		// Of 23 Clarity, 22 fill slots 0 to 21 and the last finds no room; with rage and silence
		// that makes 24 active.
		Assert.Equal(24, efectos.effects.Count(e => e != null && e.activado));
		Assert.Equal(22, efectos.effects.Count(e => e.name == "Clarity"));
		Assert.Equal("Rage", efectos.effects[22].name);
	}

	[Fact]
	public void ElEfectoPorRedLlegaPorGenerarEfectoConLosValoresDelLanzador() {
		Mundo();
		// While connected, the effect takes the path through GenerarEfecto; the flag is cleared
		// straight after so later frames run offline.
		GameLogic.connected = true;
		Efectos.GenerarEfecto(Jugador, 3, 40f, 12.5f, 1.5f);
		GameLogic.connected = false;
		var silencio = Del<CharEffects>(Jugador).effects.Single(e => e != null);
		Assert.Equal(("Silenced", 25, 40f, 12.5f, 1.5f), (silencio.name, silencio.nivelJugador, silencio.ataque, silencio.poderHechizos, silencio.golpeCritico));
		Engine.Frames(3);
		Assert.True(Spec(Jugador).silenciado);
		Assert.True(Partida.EnPantalla("<cuadroSilenciado>"));
	}

	/// <summary>Another hero, tagged as players are, standing at that point.</summary>
	static CharSpec OtroJugador(string nombre, Vector3 posicion, float agro) {
		// The MainPlayer tag and a SphereCollider make the goblin's AI see it; the caller runs the
		// frames.
		var raiz = new GameObject(nombre) { tag = "MainPlayer" };
		raiz.transform.position = posicion;
		var modelo = new GameObject("Modelo");
		modelo.transform.SetParent(raiz.transform, false);
		var spec = modelo.AddComponent<CharSpec>();
		spec.agroEnemigo = agro;
		raiz.AddComponent<CharInvo>();
		raiz.AddComponent<SphereCollider>();
		return spec;
	}

	[Fact]
	public void ElPrimerJugadorVistoLlevaUnExtraDe35YSoloUnaAmenazaMayorLoQuita() {
		Mundo();
		var ataque = Del<BasicAtack>(Goblin);
		Spec(Jugador).agroEnemigo = 10f;
		Junto(Jugador, Goblin, 5f);
		Assert.Same(Jugador, ataque.objetivo);

		var otro = OtroJugador("MainPlayerB", Goblin.transform.position + new Vector3(3f, 0f, 0f), 45f);
		Engine.Frames(3);
		// Worked: the first player seen has 10 + 35 = 45, and 45 does not take over; 46 does.
		Assert.Same(Jugador, ataque.objetivo);
		otro.agroEnemigo = 46f;
		Engine.Frames(2);
		Assert.Same(otro.transform.parent.gameObject, ataque.objetivo);
		Assert.Contains("#MainPlayerB#", Goblin.transform.FindChild("AI").GetComponent<AIEnemies>().listaPlayersARango);
	}

	[Fact]
	public void ElBotinSeLimitaPorNivelYLosBoostsDoblanExperienciaYMasObjetos() {
		Mundo(datos: d => d["cuentas"][0]["tablas"]["player"]["playerLevel"] = "3");
		var ai = Goblin.transform.FindChild("AI").GetComponent<AIEnemies>();
		var loot = new EnemiesControl.Enemies.ItemsLoot { idItem = 1, porcentajeLoot = 100f };
		EnemiesControl.instance.enemies[0].itemsLoot = new[] { loot, loot, loot, loot, loot };
		var pociones = ItemsControl.instance.items[1];
		var jugador = PlayerController.instance;
		int Botin() { int antes = pociones.cantidad; ai.RepartirBotin(0); return pociones.cantidad - antes; }

		// Five loot entries at 100 %: level 3 gets 3, level 15 gets 2, level 25 gets 1.
		Assert.Equal(3, Botin());
		jugador.UpdatePlayerExp(10200);
		Assert.Equal(15, jugador.GetPlayerLevel());
		Assert.Equal(2, Botin());
		jugador.UpdatePlayerExp(19500);
		Assert.Equal(25, jugador.GetPlayerLevel());
		Assert.Equal(1, Botin());

		int hasta = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400;
		jugador.UpdateBoostItemsDays(hasta);
		jugador.UpdateBoostExpDays(hasta);
		jugador.UpdateBoostCoinsDays(hasta);
		int experiencia = jugador.GetPlayerExp(), monedas = jugador.GetPlayerCoins();
		// The items boost adds one; the experience and coin ranges double the usual 35 to 65 and
		// 17 to 32.
		Assert.Equal(2, Botin());
		Assert.InRange(jugador.GetPlayerExp() - experiencia, 70, 130);
		Assert.InRange(jugador.GetPlayerCoins() - monedas, 34, 64);
	}
}
