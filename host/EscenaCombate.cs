// Combat in the world scene: the ambience and music, the effect templates, the player's fighting
// values and the enemies (one goblin near the player, a spawner of more, its prefab and the spell,
// projectile and effect prefabs), as the combat scripts look them up.
using UnityEngine;

public static partial class Escenas {

	/// <summary>
	/// Fills the controller's clip array in a fixed order of ten names, taking each clip's length
	/// from the argument at the same position. Callers must therefore pass the ten durations in
	/// that order. Fewer than ten throws IndexOutOfRangeException, and extra values are ignored.
	/// For the goblin, the values 2, 1, 1, 0.8 make "stand" last 2 seconds, "walk" and "battle" 1
	/// second each, and "attack" 0.8.
	/// </summary>
	static void Clips(AnimationController animaciones, params float[] duraciones) {
		string[] nombres = { "stand", "walk", "battle", "attack", "skill1", "skill2", "skill3", "skill4", "death", "critical" };
		animaciones.animaciones = new AnimationClip[nombres.Length];
		for (int i = 0; i < nombres.Length; i++) animaciones.animaciones[i] = new AnimationClip { name = nombres[i], length = duraciones[i] };
	}

	/// <summary>A prefab with what a spawned spell, projectile or visual needs, registered by name;
	/// a spell that touches characters has a collider of that radius.</summary>
	static GameObject PrefabEfecto(string nombre, bool proyectil = false, float radioColision = 0f) {
		var go = new GameObject(nombre);
		// Every effect prefab gets SpellOnlineValues, visual-only ones included.
		go.AddComponent<SpellOnlineValues>();
		// A radius of zero or less adds neither a collider nor ColisionHabilidad. VisualCuracion,
		// VisualAturdido and BolaSombria are built this way.
		if (radioColision > 0f) {
			go.AddComponent<SphereCollider>().radius = radioColision;
			go.AddComponent<ColisionHabilidad>();
		}
		if (proyectil) {
			// A projectile gets a Rigidbody and a Proyectile moving at speed 20.
			go.AddComponent<Rigidbody>();
			go.AddComponent<Proyectile>().speedMove = 20f;
		}
		// Engine.RegisterPrefab takes the object out of the live scene and stores it by name.
		// Engine.Prefab finds it only after this call, and a later prefab with the same name
		// replaces it.
		Engine.RegisterPrefab(go);
		return go;
	}

	/// <summary>
	/// The description is always the name followed by a period, and the caller's method name goes
	/// to metodoAccion.
	/// </summary>
	static CharSpec.Habilidades Habilidad(string nombre, string metodo, AdvancedGUIAtlas.AtlasNames imagen, float coste, float reespawn, float rango) {
		return new CharSpec.Habilidades { name = nombre, description = nombre + ".", metodoAccion = metodo, image = imagen, costeHabilidad = coste, tiempoReespawn = reespawn, rangoHabilidad = rango };
	}

	static CharSpec.Habilidades HabilidadEnemiga(string nombre, string metodo, float reespawn, float rango, bool objetivo, bool melee, int efecto, EffectsControl.Effects.emisoresEfecto emisor) {
		// Enemy skills all share the tiranto_spell1 icon and cost nothing.
		var h = Habilidad(nombre, metodo, AdvancedGUIAtlas.AtlasNames.tiranto_spell1, 0f, reespawn, rango);
		// efecto goes to onlyEnemyEffect. The goblin's values 4, 2, 3 and 5 match the positions of
		// Poisoned, Stunned, Silenced and Rage in the array EfectosCombate builds.
		h.requiereObjetivo = objetivo; h.requiereMelee = melee; h.onlyEnemyEffect = efecto; h.emisorEfecto = emisor;
		return h;
	}

	static GlobalCollision.Colisiones Colision(string objeto, GlobalCollision.Colisiones.GeneradorHabilidad generador, GlobalCollision.Colisiones.TipoColision tipo,
		float tiempoEntreEfecto, CharSpec.Habilidades.DamageTypes danio, float potAtaque, float potHechizos, int efecto = -1) {
		// Every collision made here deals damage. effect stays -1 unless a value is passed, as
		// ArcaneDoom (3) and the hero's GritoInfernal (2) do.
		return new GlobalCollision.Colisiones { nObjetoColision = objeto, generadorHabilidad = generador, tipoColision = tipo, tiempoEntreEfecto = tiempoEntreEfecto,
			generateDamage = true, damageType = danio, potAtaque = potAtaque, potHechizos = potHechizos, effect = efecto };
	}

	/// <summary>A goblin: root with its identity and movement, the model with stats, effects,
	/// animation and attack, the AI with its sight trigger and the holder of its spells.</summary>
	static GameObject Goblin(string nombre, Vector3 posicion) {
		var raiz = new GameObject(nombre);
		raiz.transform.position = posicion;
		// The root carries the same movement, effect receiver and radius-0.5 body collider that
		// JugadorCombate gives the player's root, plus its own PhotonView and CharInvo.
		raiz.AddComponent<PhotonView>();
		raiz.AddComponent<CharInvo>();
		raiz.AddComponent<Movement>();
		raiz.AddComponent<ReceptorEfectos>();
		raiz.AddComponent<SphereCollider>().radius = 0.5f;

		var modelo = Hijo(raiz, "Modelo");
		var spec = modelo.AddComponent<CharSpec>();
		// idEnemigo 0 matches the position of the Goblin entry in the EnemiesControl table that
		// Sistema builds, which holds its coins, experience and loot.
		spec.idEnemigo = 0; spec.nivelPersonaje = 5;
		spec.vidaTotal = 400f; spec.ataque = 25f; spec.poderHechizos = 20f; spec.armadura = 10f; spec.defensaMagica = 10f;
		spec.golpeCritico = 10f; spec.velocidadAtaque = 1.5f; spec.velocidadMovimiento = 4f;
		spec.tiempoEntreHabilidades = 3f; spec.probabilidadHabilidades = 60f; spec.tiempoDesaparecer = 5f;
		var perjuicio = EffectsControl.Effects.emisoresEfecto.perjuicio;
		// Claw has range 0 but requires melee. Howl and Goblin rage need no target. Goblin rage
		// has no action method and is the only benefit.
		spec.habilidades = new[] {
			HabilidadEnemiga("Earthquake", "H_Terremoto_DemonBoss", 8f, 6f, true, false, 4, perjuicio),
			HabilidadEnemiga("Claw", "H_Zarpazo_DemonBoss", 12f, 0f, true, true, 2, perjuicio),
			HabilidadEnemiga("Howl", "H_GritoInfernal_DemonBoss", 15f, 0f, false, false, 3, perjuicio),
			HabilidadEnemiga("Goblin rage", string.Empty, 20f, 0f, false, false, 5, EffectsControl.Effects.emisoresEfecto.beneficio),
		};
		modelo.AddComponent<CharEffects>();
		var animaciones = modelo.AddComponent<AnimationController>();
		animaciones.enemy = true;
		// Ten durations in Clips order: stand 2, walk 1, battle 1, attack 0.8, the four skills 1.2
		// each, death 2 and critical 0.8.
		Clips(animaciones, 2f, 1f, 1f, 0.8f, 1.2f, 1.2f, 1.2f, 1.2f, 2f, 0.8f);
		modelo.AddComponent<BasicAtack>().meleeRange = 2.5f;

		var ai = Hijo(raiz, "AI");
		// The AI child sees 8 units. Its collider is a trigger, but no radius is set here.
		ai.AddComponent<AIEnemies>().areaVision = 8f;
		ai.AddComponent<SphereCollider>().isTrigger = true;

		var hechizos = Hijo(raiz, "HabilidadesMethods").AddComponent<EnemySpells>();
		// Each of these Engine.Prefab lookups gives null unless the matching PrefabEfecto call has
		// already run. That is why BaseCombate registers the spell prefabs before it builds the
		// goblin template.
		hechizos.H_Terremoto = Engine.Prefab("H_Terremoto");
		hechizos.H_Zarpazo = Engine.Prefab("H_Zarpazo");
		hechizos.H_GritoInfernal = Engine.Prefab("H_GritoInfernal");
		// The root is returned unregistered. BaseCombate registers it as the spawner's template,
		// while MundoEnemigos leaves it live.
		return raiz;
	}

	static partial void BaseCombate() {
		var musica = new GameObject("SceneSoundControl").AddComponent<SceneSoundControl>();
		// The city list holds two songs and the fields list one. An ambience refers to a list by
		// its ListasNames value.
		musica.listas = new[] {
			new SceneSoundControl.ListaReproduccion { nombre = SceneSoundControl.ListasNames.listaCiudad, canciones = new[] { "citadelTheme", "citadelMarket" } },
			new SceneSoundControl.ListaReproduccion { nombre = SceneSoundControl.ListasNames.listaExterior, canciones = new[] { "fieldsTheme" } },
		};

		var sol = new GameObject("Sol").AddComponent<Light>();
		var ambiente = new GameObject("AmbientController").AddComponent<AmbientController>();
		ambiente.directionalLight = sol;
		// Only the Exterior ambience names a playlist; Ciudadela leaves listaReproduccion at its
		// default.
		ambiente.ambientes = new[] {
			new AmbientController.Ambientes { name = "Ciudadela", fogColor = new Color(0.7f, 0.75f, 0.8f), ambientColor = new Color(0.6f, 0.6f, 0.6f),
				skybox = new Material { name = "cieloCiudadela" }, directionalLight_Intensity = 1f, directionalLight_Color = Color.white },
			new AmbientController.Ambientes { name = "Exterior", fogColor = new Color(0.3f, 0.4f, 0.3f), ambientColor = new Color(0.4f, 0.45f, 0.4f),
				skybox = new Material { name = "cieloBosque" }, directionalLight_Intensity = 0.6f, directionalLight_Color = new Color(1f, 0.85f, 0.7f),
				listaReproduccion = SceneSoundControl.ListasNames.listaExterior },
		};
		// The first ambience, Ciudadela, is the starting target.
		ambiente.ambienteObjetivo = ambiente.ambientes[0];

		// The camera effect the stun switches on (Options turns camera effects on).
		Hijo(GameObject.Find("EffectsCamera"), "Aturdido").SetActive(false);

		// These visual prefabs get no collider, so they take part in no overlap.
		foreach (var nombre in new[] { "VisualCuracion", "VisualAturdido" })
			PrefabEfecto(nombre);
		PrefabEfecto("H_TorbellinoElectrico", radioColision: 3f);
		PrefabEfecto("H_ArcaneDoom", radioColision: 3f);
		PrefabEfecto("H_GritoInfernal", radioColision: 4f);
		PrefabEfecto("H_BarbarianDestroy", radioColision: 3f);
		// H_Terremoto's radius of 6 equals the range of 6 given to the goblin's Earthquake skill.
		PrefabEfecto("H_Terremoto", radioColision: 6f);
		PrefabEfecto("H_Zarpazo", radioColision: 3f);
		// What each spell object does to the characters it touches.
		var heroe = GlobalCollision.Colisiones.GeneradorHabilidad.heroe;
		var enemigo = GlobalCollision.Colisiones.GeneradorHabilidad.enemigo;
		var entrar = GlobalCollision.Colisiones.TipoColision.enter;
		var entrarQuedarse = GlobalCollision.Colisiones.TipoColision.enterStay;
		var fisico = CharSpec.Habilidades.DamageTypes.fisico;
		var magico = CharSpec.Habilidades.DamageTypes.magico;
		// Each entry names a spell object and the side that casts it. H_GritoInfernal therefore
		// has two entries: cast by a hero it deals magic damage and applies effect 2, and cast by
		// an enemy it heals. The player's Dread howl and the goblin's Howl both name the method
		// H_GritoInfernal_DemonBoss.
		new GameObject("GlobalCollision").AddComponent<GlobalCollision>().colisiones = new[] {
			Colision("H_TorbellinoElectrico", heroe, entrarQuedarse, 1f, fisico, 0.5f, 0f),
			Colision("H_ArcaneDoom", heroe, entrar, 0f, magico, 0f, 2f, 3),
			Colision("H_GritoInfernal", heroe, entrar, 0f, magico, 0f, 1f, 2),
			Colision("H_BarbarianDestroy", heroe, GlobalCollision.Colisiones.TipoColision.stay, 0.5f, CharSpec.Habilidades.DamageTypes.mixto, 0.4f, 0.4f),
			Colision("H_Terremoto", enemigo, entrarQuedarse, 1f, fisico, 0.6f, 0f),
			Colision("H_Zarpazo", enemigo, entrar, 0f, fisico, 1.2f, 0f),
			// The goblin's howl heals the goblins it touches.
			new GlobalCollision.Colisiones { nObjetoColision = "H_GritoInfernal", generadorHabilidad = enemigo, tipoColision = entrar, habilidadBeneficiosa = true, generateHealing = true, potHechizos = 2f },
		};
		// This is the Necromancer's basic-attack projectile, which JugadorCombate reads. It gets
		// no collider here.
		PrefabEfecto("BolaSombria", true);
		// The goblin template is built as a live object and then registered. When this runs during
		// a scene build, Engine.Diferido holds Awake back and then skips prefab objects, so the
		// template's scripts never wake. The registration must come before the spawner reads
		// Engine.Prefab("Goblin") below.
		Engine.RegisterPrefab(Goblin("Goblin", Vector3.zero));

		// Goblins of the fields, woken when the player comes near.
		var invocador = new GameObject("InvocadorGoblins") { tag = "InvocadorEnemigos" };
		// The spawner stands 30 units along negative x from the origin.
		invocador.transform.position = new Vector3(-30f, 0f, 0f);
		invocador.AddComponent<SphereCollider>().radius = 1f;
		var invocar = invocador.AddComponent<InvocarEnemigo>();
		invocar.enemigo = Engine.Prefab("Goblin");
		// The spawner is given the registered goblin template and a count of 2.
		invocar.cantidadEnemigos = 2;
		// The spawner starts disabled. The Engine calls Start and Update only on enabled
		// behaviours, so the spawner does nothing until something enables it.
		invocar.enabled = false;

		// A guard shown only while the player is near, and a banner drawn only then.
		var puesto = new GameObject("PuestoGuardia") { tag = "InvocadorNPC" };
		puesto.transform.position = new Vector3(25f, 0f, 15f);
		puesto.AddComponent<SphereCollider>().radius = 1f;
		// The Guardia object is handed to the controller as its npc.
		puesto.AddComponent<NPCControllerGame>().npc = Hijo(puesto, "Guardia");
		var estandarte = new GameObject("Estandarte") { tag = "ioc" };
		estandarte.transform.position = new Vector3(10f, 0f, -10f);
		estandarte.AddComponent<SphereCollider>().radius = 1f;
		estandarte.AddComponent<MeshRenderer>().enabled = false;
	}

	/// <summary>
	/// Every effect looks up its icon in the "Efectos" atlas under its own name, starts with no
	/// camera effect and is active.
	/// </summary>
	static EffectsControl.Effects Efecto(string nombre, string descripcion, EffectsControl.Effects.emisoresEfecto emisor, float duracion, GameObject visual, params EffectsControl.Effects.EffectControl[] cambios) {
		return new EffectsControl.Effects { name = nombre, description = descripcion, atlasName = "Efectos", imageName = nombre, emisorEfecto = emisor,
			duracionEfecto = duracion, efectoVisual = visual, efectoCamara = string.Empty, effectsControl = cambios, activado = true };
	}

	/// <summary>
	/// The change is named after its stat's enum value. Unless the caller says otherwise,
	/// tiempoEntreEfecto is 1 and the stat is raised.
	/// </summary>
	static EffectsControl.Effects.EffectControl Cambio(EffectsControl.Effects.EffectControl.charSpec stat, float valor, bool unico, int periodo = 1,
		EffectsControl.Effects.EffectControl.EffectType tipo = EffectsControl.Effects.EffectControl.EffectType.aumentar) {
		return new EffectsControl.Effects.EffectControl { name = stat.ToString(), specAfectado = stat, valorEfecto = valor, efectoUnico = unico, tiempoEntreEfecto = periodo, effectType = tipo };
	}

	/// <summary>
	/// The ref array is replaced outright, so whatever the caller passed in is discarded.
	/// </summary>
	static partial void EfectosCombate(ref EffectsControl.Effects[] efectos) {
		var bueno = EffectsControl.Effects.emisoresEfecto.beneficio;
		var malo = EffectsControl.Effects.emisoresEfecto.perjuicio;
		var reducir = EffectsControl.Effects.EffectControl.EffectType.reducir;
		// Poison lowers current life by 8 with a period of 1, as magic damage. It is built apart
		// because Cambio has no parameters for damageType or porcentajeExtra.
		var veneno = Cambio(EffectsControl.Effects.EffectControl.charSpec.vidaActual, 8f, false, 1, reducir);
		veneno.damageType = CharSpec.Habilidades.DamageTypes.magico;
		veneno.porcentajeExtra = 0.2f;
		// Positions in this array are the effect numbers used elsewhere: the two potions in
		// Objetos point at 0 and 1, and the goblin's skills at 2 to 5. Reordering the array breaks
		// those links. The VisualCuracion and VisualAturdido lookups give null if BaseCombate has
		// not registered them yet.
		efectos = new[] {
			// 0: the health potion, 20 life a second and faster regeneration while it lasts.
			Efecto("Healing", "Restores life every second.", bueno, 5f, Engine.Prefab("VisualCuracion"),
				Cambio(EffectsControl.Effects.EffectControl.charSpec.vidaActual, 20f, false), Cambio(EffectsControl.Effects.EffectControl.charSpec.regVida, 4f, true)),
			// 1: the mana potion.
			Efecto("Clarity", "Restores mana every second.", bueno, 5f, null, Cambio(EffectsControl.Effects.EffectControl.charSpec.mana, 15f, false)),
			// 2: stun.
			Efecto("Stunned", "Can not move.", malo, 2f, Engine.Prefab("VisualAturdido"), Cambio(EffectsControl.Effects.EffectControl.charSpec.pararMovimiento, 0f, true)),
			// 3: silence.
			Efecto("Silenced", "Can not cast skills.", malo, 4f, null, Cambio(EffectsControl.Effects.EffectControl.charSpec.silenciar, 0f, true)),
			// 4: poison, magic damage every second.
			Efecto("Poisoned", "Loses life every second.", malo, 4f, null, veneno),
			// 5: the goblin's rage, more armour and attack for a while.
			Efecto("Rage", "More armour and attack.", bueno, 6f, null,
				Cambio(EffectsControl.Effects.EffectControl.charSpec.armadura, 20f, true), Cambio(EffectsControl.Effects.EffectControl.charSpec.damage, 5f, true)),
		};
		// This is set after construction because Efecto always starts with no camera effect.
		// "Aturdido" is the name of the inactive child that BaseCombate adds under EffectsCamera.
		efectos[2].efectoCamara = "Aturdido";
	}

	static partial void JugadorCombate(GameObject jugador, CharInvo charInvo, GameObject modelo) {
		// The player's root gets the same movement, effect receiver and radius-0.5 body collider
		// as a goblin root.
		jugador.AddComponent<Movement>();
		jugador.AddComponent<ReceptorEfectos>();
		jugador.AddComponent<SphereCollider>().radius = 0.5f;
		var presencia = Hijo(jugador, "PresenciaPlayer");
		presencia.AddComponent<PresenciaPlayer>();
		presencia.AddComponent<SphereCollider>().radius = 40f;

		// The Warrior fights in melee with fury; the Necromancer throws shadow bolts with mana.
		bool nigromante = Heroes.instance != null && Heroes.instance.heroeSeleccionado == 1;
		// modelo must already carry CharSpec, BasicAtack and AnimationController. If one is
		// missing, GetComponent gives null and the code below throws NullReferenceException.
		var spec = modelo.GetComponent<CharSpec>();
		// Without a PlayerController instance the level falls back to 1.
		spec.nivelPersonaje = PlayerController.instance != null ? PlayerController.instance.GetPlayerLevel() : 1;
		// These are the shared base values. The Necromancer branch then overwrites ataque (45 to
		// 35) and poderHechizos (20 to 45) and adds mana.
		spec.vidaTotal = 600f; spec.regVida = 2f; spec.ataque = 45f; spec.poderHechizos = 20f; spec.armadura = 20f; spec.defensaMagica = 15f;
		spec.golpeCritico = 20f; spec.lifesteal = 5f; spec.velocidadAtaque = 1.2f; spec.velocidadMovimiento = 6f; spec.agroEnemigo = 10f;
		var ataque = modelo.GetComponent<BasicAtack>();
		if (nigromante) {
			spec.mana = 300f; spec.regMana = 4f; spec.ataque = 35f; spec.poderHechizos = 45f;
			// The Necromancer's meleeRange is 9, against 2.5 for the Warrior.
			ataque.meleeRange = 9f;
			// Normal and critical hits use the same BolaSombria prefab, with delayProyectile set
			// to 0.3.
			ataque.proyectil = ataque.proyectilCritico = Engine.Prefab("BolaSombria");
			ataque.delayProyectile = 0.3f;
			// These are the same four skills and methods as the Warrior's, but with the necro
			// icons and twice the costs: 40, 60, 80 and 120 against 20, 30, 40 and 60.
			spec.habilidades = new[] {
				Habilidad("Storm spin", "GiroTrueno", AdvancedGUIAtlas.AtlasNames.necro_meteor, 40f, 6f, 0f),
				Habilidad("Arcane doom", "ArcaneDoom", AdvancedGUIAtlas.AtlasNames.necro_trap, 60f, 10f, 0f),
				Habilidad("Dread howl", "H_GritoInfernal_DemonBoss", AdvancedGUIAtlas.AtlasNames.necro_campire, 80f, 12f, 0f),
				Habilidad("Cyclone", "H_Barbarian_Cyclon", AdvancedGUIAtlas.AtlasNames.necro_ulti, 120f, 20f, 0f),
			};
		} else {
			// The Warrior gets 100 fury, and spec.mana is not set in this branch.
			spec.furia = 100f;
			ataque.meleeRange = 2.5f;
			spec.habilidades = new[] {
				Habilidad("Storm spin", "GiroTrueno", AdvancedGUIAtlas.AtlasNames.warrior_sword, 20f, 6f, 0f),
				Habilidad("Arcane doom", "ArcaneDoom", AdvancedGUIAtlas.AtlasNames.warrior_horror, 30f, 10f, 0f),
				Habilidad("Dread howl", "H_GritoInfernal_DemonBoss", AdvancedGUIAtlas.AtlasNames.warrior_protect, 40f, 12f, 0f),
				Habilidad("Cyclone", "H_Barbarian_Cyclon", AdvancedGUIAtlas.AtlasNames.warrior_ulti, 60f, 20f, 0f),
			};
		}
		// The clip lengths match the goblin's except for the skills: 1 second for the first three
		// and 1.4 for the fourth.
		Clips(modelo.GetComponent<AnimationController>(), 2f, 1f, 1f, 0.8f, 1f, 1f, 1f, 1.4f, 2f, 0.8f);

		// The player must already have a HabilidadesMethods child with EnemySpells, or this line
		// throws. Only the four hero spell fields are set; H_Terremoto and H_Zarpazo are left
		// untouched.
		var hechizos = jugador.transform.FindChild("HabilidadesMethods").GetComponent<EnemySpells>();
		hechizos.H_TorbellinoElectrico = Engine.Prefab("H_TorbellinoElectrico");
		hechizos.H_ArcaneDoom = Engine.Prefab("H_ArcaneDoom");
		hechizos.H_GritoInfernal = Engine.Prefab("H_GritoInfernal");
		hechizos.H_BarbarianDestroy = Engine.Prefab("H_BarbarianDestroy");
	}

	/// <summary>
	/// This goblin is not registered as a prefab, so it stays live in the scene, 20 units along z
	/// from the player.
	/// </summary>
	static partial void MundoEnemigos(GameObject jugador) {
		// Beyond its sight (8) until the player comes for it.
		Goblin("Goblin", jugador.transform.position + new Vector3(0f, 0f, 20f));
	}
}
