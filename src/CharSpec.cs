using UnityEngine;
using System.Collections;

/// <summary>
/// Stats and skills of one character, player or enemy. It sits on the model child, whose parent
/// holds CharInvo. Damage, death, regeneration and skill cooldowns are handled here.
/// </summary>
public class CharSpec : MonoBehaviour {

	[System.Serializable]
	public class Habilidades {
		public enum Casteos {
			instantaneo,
			objetivo
		}
		/// <summary>
		/// Unity serializes enum fields as their integer value, so keep the order.
		/// </summary>
		public enum DamageTypes {
			fisico,
			magico,
			mixto,
			puro
		}

		public string name = string.Empty;
		public string description = string.Empty;
		public AdvancedGUIAtlas.AtlasNames image;
		/// <summary>
		/// Name of the coroutine started on the EnemySpells of the character's HabilidadesMethods
		/// child. Empty means none.
		/// </summary>
		public string metodoAccion = string.Empty;
		public Casteos casteo;
		public float costeHabilidad;
		/// <summary>
		/// Cooldown in seconds. Enemies never use skills with zero or less.
		/// </summary>
		public float tiempoReespawn;
		public float rangoHabilidad;
		public bool requiereObjetivo;
		public bool requiereMelee;
		public bool habilidadBeneficiosa;
		public bool noEncadena;
		public WrapMode modoAnimacion = WrapMode.Once;
		/// <summary>
		/// Effect index in EffectsControl that an enemy skill generates; -1 means none.
		/// </summary>
		public int onlyEnemyEffect = -1;
		public EffectsControl.Effects.emisoresEfecto emisorEfecto;

		/// <summary>
		/// Set by whoever starts the skill; CharSpec clears it when tiempoReespawn has passed.
		/// </summary>
		[HideInInspector]
		public bool enReespawn;
		/// <summary>
		/// True while the skill's coroutine is running.
		/// </summary>
		[HideInInspector]
		public bool activa;
	}

	public Habilidades[] habilidades = new Habilidades[0];
	/// <summary>
	/// Seconds of cooldown passed for each skill, same index as habilidades.
	/// </summary>
	[HideInInspector]
	public float[] durActualHabilidad;

	public int nivelPersonaje = 1;

	public float vidaTotal = 100;
	[HideInInspector]
	public float vidaActual;
	public float regVida;
	public float mana;
	[HideInInspector]
	public float manaActual;
	public float regMana;
	public float energia;
	[HideInInspector]
	public float energiaActual;
	public float regEnergia;
	public float furia;
	[HideInInspector]
	public float furiaActual;
	[HideInInspector]
	public float escudoActual;

	public float ataque;
	public float poderHechizos;
	public float armadura;
	public float defensaMagica;
	/// <summary>
	/// Critical chance in percent.
	/// </summary>
	public float golpeCritico;
	/// <summary>
	/// Percent of the damage dealt that heals the attacker.
	/// </summary>
	public float lifesteal;
	/// <summary>
	/// Chance in percent of dodging a hit, attacks and spells alike.
	/// </summary>
	public float esquivar;
	/// <summary>
	/// Seconds between basic attacks.
	/// </summary>
	public float velocidadAtaque = 1;
	public float velocidadMovimiento = 5;
	public float agroEnemigo;

	[HideInInspector]
	public bool pararMovimiento;
	[HideInInspector]
	public bool silenciado;
	[HideInInspector]
	public bool playerMuerto;

	//Datos de los enemigos
	public bool bossEnemy;
	public bool dungeonEnemy;
	public bool pasearSinObjetivo = true;
	public float tiempoEntreHabilidades = 3;
	public float probabilidadHabilidades = 50;
	/// <summary>
	/// Index of the enemy in EnemiesControl, for its loot.
	/// </summary>
	public int idEnemigo;
	/// <summary>
	/// Seconds a dead enemy stays before its root is removed.
	/// </summary>
	public float tiempoDesaparecer = 5;

	/// <summary>
	/// A critical hit doubles the damage.
	/// </summary>
	const float multiplicadorCritico = 2;

	void Awake () {
		durActualHabilidad = new float[habilidades.Length];
	}

	void Start () {
		// The local player carries the stats of the items it has equipped.
		CharInvo charInvo = transform.parent.GetComponent<CharInvo>();
		if (charInvo != null && charInvo.playerEsencial && ItemsControl.instance != null) {
			ItemsControl.instance.IniciarItemsEquipados(this);
		}
		// Every character starts full; fury starts empty and is won by hitting.
		vidaActual = vidaTotal;
		manaActual = mana;
		energiaActual = energia;
	}

	void Update () {
		if (playerMuerto) {
			return;
		}
		//Regeneracion por segundo; nada pasa de su maximo, tampoco lo ganado por otras vias
		vidaActual = Mathf.Min(vidaActual + regVida * Time.deltaTime, vidaTotal);
		manaActual = Mathf.Min(manaActual + regMana * Time.deltaTime, mana);
		energiaActual = Mathf.Min(energiaActual + regEnergia * Time.deltaTime, energia);
		furiaActual = Mathf.Min(furiaActual, furia);

		// A skill in cooldown counts its seconds in durActualHabilidad and is ready again once
		// they reach tiempoReespawn.
		for (int i = 0; i < habilidades.Length; i++) {
			if (habilidades[i].enReespawn) {
				durActualHabilidad[i] += Time.deltaTime;
				if (durActualHabilidad[i] >= habilidades[i].tiempoReespawn) {
					habilidades[i].enReespawn = false;
					durActualHabilidad[i] = 0;
				}
			} else {
				durActualHabilidad[i] = 0;
			}
		}
	}

	/// <summary>
	/// Applies a hit and returns the damage it did. golpeCritico is the chance in percent that the
	/// hit is critical (100 always, 0 never). A dodge does nothing. Physical damage is reduced by
	/// armadura and magic damage by defensaMagica, each as 100 / (100 + defence), unless
	/// ignoreArmor; mixto uses the larger of ataque and poderHechizos with its defence; puro is
	/// never reduced. The shield takes the damage before health does.
	/// Example: ataque 50 against armadura 25 does 40, or 80 when critical.
	/// </summary>
	public float DamageReceived (float ataque, float poderHechizos, float golpeCritico, Habilidades.DamageTypes damageType, bool ignoreArmor) {
		if (playerMuerto) {
			return 0;
		}
		if (esquivar > 0 && Random.Range(0f, 100f) < esquivar) {
			return 0;
		}

		float danio;
		float defensa;
		if (damageType == Habilidades.DamageTypes.fisico || (damageType == Habilidades.DamageTypes.mixto && ataque > poderHechizos)) {
			danio = ataque;
			defensa = armadura;
		} else if (damageType == Habilidades.DamageTypes.puro) {
			danio = Mathf.Max(ataque, poderHechizos);
			defensa = 0;
		} else {
			danio = poderHechizos;
			defensa = defensaMagica;
		}
		if (!ignoreArmor) {
			danio = danio * 100 / (100 + Mathf.Max(defensa, 0));
		}
		if (golpeCritico > 0 && Random.Range(0f, 100f) <= golpeCritico) {
			danio = danio * multiplicadorCritico;
		}
		if (danio <= 0) {
			return 0;
		}

		//El escudo absorbe primero
		float restante = danio;
		if (escudoActual > 0) {
			float absorbido = Mathf.Min(escudoActual, restante);
			escudoActual -= absorbido;
			restante -= absorbido;
		}
		vidaActual -= restante;

		if (vidaActual <= 0) {
			Morir();
		}
		return danio;
	}

	/// <summary>
	/// True while no skill is running, so basic attacks and noEncadena skills may go ahead.
	/// </summary>
	public bool HabilidadesActivas () {
		for (int i = 0; i < habilidades.Length; i++) {
			if (habilidades[i].activa) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Pays the cost from the first pool that holds more than it, in the order mana, energy, fury
	/// (the order MainInterface checks). Returns false, paying nothing, when none does.
	/// </summary>
	public bool CosteHabilidad (float coste) {
		if (mana > 0 && manaActual > coste) {
			manaActual -= coste;
			return true;
		}
		if (energia > 0 && energiaActual > coste) {
			energiaActual -= coste;
			return true;
		}
		if (furia > 0 && furiaActual > coste) {
			furiaActual -= coste;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Marks the character dead and plays the death clip. An enemy (its root has the child "AI")
	/// hands out its loot to the local player and is removed after tiempoDesaparecer.
	/// </summary>
	void Morir () {
		playerMuerto = true;
		vidaActual = 0;
		escudoActual = 0;

		AnimationController animaciones = GetComponent<AnimationController>();
		if (animaciones != null) {
			animaciones.ForceChangeState(AnimationController.Estados.morir);
		}

		Transform ai = transform.parent.FindChild("AI");
		if (ai != null) {
			StartCoroutine(DesaparecerEnemigo());
			ai.GetComponent<AIEnemies>().RepartirBotin(idEnemigo);
		}
	}

	IEnumerator DesaparecerEnemigo () {
		yield return new WaitForSeconds(tiempoDesaparecer);
		// Online only the master client removes the networked enemy for everybody.
		if (!GameLogic.connected) {
			Destroy(transform.parent.gameObject);
		} else if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.Destroy(transform.parent.gameObject);
		}
	}
}
