/*
 * Drives a character's legacy Animation component from a small state machine. For a locally
 * controlled player, Update picks walk or stand from movement. ActualizarAnimaciones plays the
 * current state's clip and queues the state that follows once the clip stops. Other code sets
 * states through ChangeState, which respects locks, or ForceChangeState, which does not.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {

	/// <summary>
	/// Start registers these clips by index, so index i holds the clip for the Estados value i.
	/// </summary>
	public AnimationClip[] animaciones = new AnimationClip[10];
	public bool enemy = false;

	GameObject mainPlayer;
	Movement scriptMovement;
	CharSpec charSpec;
	CharInvo charInvo;
	Animation animationComponent;

	Estados estadoActual;
	Estados estadoSiguiente;

	public float maximaSpeed = 3;
	float velocidadMovInicial = -1; //Es una variable que hereda la velocidad movimiento anterior
	public bool andarMientrasSeAtaca = false;
	
	void Start () {
		mainPlayer = transform.parent.gameObject;
		if (!enemy)
			scriptMovement = mainPlayer.GetComponent<Movement>();
		charSpec = gameObject.GetComponent<CharSpec>();
		charInvo = mainPlayer.GetComponent<CharInvo>();
		animationComponent = gameObject.AddComponent<Animation>();
		// The speed at start is the reference that later speeds scale the walk clip against: a
		// speed of 4 against a starting 2 plays animWalk at double speed.
		velocidadMovInicial = charSpec.velocidadMovimiento;
		
		
		animationComponent.Stop();
		animationComponent.AddClip (animaciones[0], "animStand");
		animationComponent.AddClip (animaciones[1], "animWalk");
		animationComponent.AddClip (animaciones[2], "animEnBatalla");
		animationComponent.AddClip (animaciones[3], "animBasicAtack");
		animationComponent.AddClip (animaciones[4], "animHabilidad1");
		animationComponent.AddClip (animaciones[5], "animHabilidad2");
		animationComponent.AddClip (animaciones[6], "animHabilidad3");
		animationComponent.AddClip (animaciones[7], "animHabilidad4");
		animationComponent.AddClip (animaciones[8], "morir");
		animationComponent.AddClip (animaciones[9], "animBasicAtackCritic");

		//Esto es por culpa del Arcano Oscuro
		if (charInvo.invocarEnemigo) {
			animationComponent.enabled = false;
		}
		// estadoActual starts as stand, so this only fires if a death state was applied before
		// Start while the character is still alive.
		if (!charSpec.playerMuerto && estadoActual == Estados.morir) {
			estadoActual = Estados.walk; //walk es un estado final, por lo que todo irá correctamente
		}
	}

	void Update () {
		//Codigo de actualizacion de la animacion de movimiento en funcion de la velocidad
		try {
			// A speed of zero or less keeps the previous walk clip speed, and any exception raised
			// here is swallowed.
			if (charSpec.velocidadMovimiento > 0) {
				animationComponent["animWalk"].speed = charSpec.velocidadMovimiento/velocidadMovInicial;
			}
		} catch {
		}

		if (!enemy) {
			if (!GameLogic.connected || charInvo.playerEsencial) {
				// Movement never interrupts an ability, and only stand or walk are derived from
				// movement, so combat states set elsewhere stay as they are.
				if (estadoActual != Estados.habilidad1 && estadoActual != Estados.habilidad2 && estadoActual != Estados.habilidad3 && estadoActual != Estados.habilidad4) {
					if (estadoActual == Estados.stand || estadoActual == Estados.walk) { //Si es stand o walk
						if (scriptMovement.currentCheckPoint || scriptMovement.GetCurrentObjetivo ()) {
							if (scriptMovement.movement) {
								estadoActual = Estados.walk;
							} else {
								estadoActual = Estados.stand;
							}
						} else {
							estadoActual = Estados.stand;
						}
					}
				}
			}

		}

		if (!charSpec.playerMuerto) {
			try { //Para evitar muertes súbitas
				ActualizarAnimaciones();
			} catch {

			}
		}
	}

	//AnimationController, esta parte de codigo siempre decide la prioridad en las animaciones
	void ActualizarAnimaciones () {
		// When no clip is playing, the queued state takes over. Attacks and abilities lead to
		// enBatalla, while enBatalla, walk and stand lead to stand. morir has no branch below, so
		// no clip starts for it here.
		if (!animationComponent.isPlaying) { //Si no hay nada reproduciendose entonces cambio al siguiente estado
			estadoActual = estadoSiguiente;
		}

		//Segun corresponda, juego con la animacion
		if (estadoActual == Estados.stand) {
			animationComponent.Play ("animStand");
			animationComponent.wrapMode = WrapMode.Once;
			estadoSiguiente = Estados.stand;
		}
		else if (estadoActual == Estados.walk) {
			animationComponent.Play ("animWalk");
			animationComponent.wrapMode = WrapMode.Loop;
			estadoSiguiente = Estados.stand;
		}
		else if (estadoActual == Estados.enBatalla) {
			animationComponent.Play ("animEnBatalla");
			animationComponent.wrapMode = WrapMode.Loop;
			estadoSiguiente = Estados.stand;
		}
		else if (estadoActual == Estados.basicAtack) {
			animationComponent.Play ("animBasicAtack");
			// Higher attack speed plays the clip slower: with maximaSpeed 3, a velocidadAtaque of
			// 1 gives speed 2 and a velocidadAtaque of 2 gives speed 1.
			animationComponent["animBasicAtack"].speed = maximaSpeed - charSpec.velocidadAtaque;
			animationComponent.wrapMode = WrapMode.Once;
			estadoSiguiente = Estados.enBatalla;
		}
		else if (estadoActual == Estados.habilidad1) {
			animationComponent.Play ("animHabilidad1");
			// Each ability uses its own wrap mode, so an ability clip can loop.
			animationComponent.wrapMode = charSpec.habilidades[0].modoAnimacion;
			estadoSiguiente = Estados.enBatalla;
		}
		else if (estadoActual == Estados.habilidad2) {
			animationComponent.Play ("animHabilidad2");
			animationComponent.wrapMode = charSpec.habilidades[1].modoAnimacion;
			estadoSiguiente = Estados.enBatalla;
		}
		else if (estadoActual == Estados.habilidad3) {
			animationComponent.Play ("animHabilidad3");
			animationComponent.wrapMode = charSpec.habilidades[2].modoAnimacion;
			estadoSiguiente = Estados.enBatalla;
		}
		else if (estadoActual == Estados.habilidad4) {
			animationComponent.Play ("animHabilidad4");
			animationComponent.wrapMode = charSpec.habilidades[3].modoAnimacion;
			estadoSiguiente = Estados.enBatalla;
		}
		else if (estadoActual == Estados.basicAtackCritic) {
			animationComponent.Play ("animBasicAtackCritic");
			animationComponent["animBasicAtackCritic"].speed = maximaSpeed - charSpec.velocidadAtaque;
			animationComponent.wrapMode = WrapMode.Once;
			estadoSiguiente = Estados.enBatalla;
		}
	}

	public Estados ReadState () {
		return estadoActual;
	}

	public void ChangeState (Estados estado) {
		// The death clip starts before the locks below are checked, so it plays even if the stored
		// state stays an ability or an attack.
		if (estado == Estados.morir) {
			ChangeStateDead ();
		}
		// Abilities always lock the state, basic attacks lock it unless andarMientrasSeAtaca is
		// set, and morir is final once stored.
		if (estadoActual != Estados.habilidad1 && estadoActual != Estados.habilidad2 && estadoActual != Estados.habilidad3 && estadoActual != Estados.habilidad4) {
			if (estadoActual != Estados.basicAtack || andarMientrasSeAtaca) {
				if (estadoActual != Estados.basicAtackCritic || andarMientrasSeAtaca) {
					if (estadoActual != Estados.morir) {
						estadoActual = estado;
                    }
				}
			}
		}
	}

	/// <summary>
	/// Skips every lock in ChangeState, including a stored morir.
	/// </summary>
	public void ForceChangeState (Estados estado) {
		if (estado == Estados.morir) {
			ChangeStateDead ();
		}
		estadoActual = estado;
	}

	void ChangeStateDead () {
		// Checking for an existing death state stops repeated death calls from restarting the
		// clip.
		if (estadoActual != Estados.morir) {
			animationComponent.Play ("morir");
			animationComponent.wrapMode = WrapMode.Once;
		}
	}

	public enum Estados {
		stand = 0,
		walk = 1,
		enBatalla = 2,
		basicAtack = 3,
		habilidad1 = 4,
		habilidad2 = 5,
		habilidad3 = 6,
		habilidad4 = 7,
		morir = 8,
		basicAtackCritic = 9
	};


}
