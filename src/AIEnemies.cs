/*
 * Runs an enemy's AI on the master client, or on any client when offline: each frame it wanders
 * around its spawn point or, once it has a target, tries its abilities; it regenerates health once
 * out of combat, and it removes itself when idle while the player is out of range. Physics trigger
 * callbacks on the vision sphere pick the target by aggro and record which players are in range.
 * Combat data lives in components on charInvo.mainPlayer, fetched lazily on the first frame that
 * object exists. RepartirBotin hands out coins, experience and item drops scaled by the enemy's
 * level.
 */
using UnityEngine;
using ObroRix;

public class AIEnemies : MonoBehaviour {
	public enum CollisionType
	{
		enter,
		stay,
		exit
	}
	/// <summary>
	/// Set by ComprobarAutoridad: false on a connected client that is not master, which then skips
	/// all AI and aggro logic.
	/// </summary>
	private bool procesamientoActivado;
	private AnimationController animationController;
	private CharInvo charInvo;
	private CharSpec charSpec;
	private EffectsControl effectsControl;
	private BasicAtack basicAtack;
	private Movement movement;
	private EnemySpells habilidadesMethods;
	private Vector3 posicionInicial;
	private float tempTiempoPaseo;
	/// <summary>
	/// Aggro score of the current focus, or -1 when there is none, so any player can be picked.
	/// </summary>
	private float lastAgro = -1;
	public float areaPaseo = 10;
	public float areaVision = 10;
	private float areaDispersion = 25;
	public float tiempoPaseo = 5;
	public bool playerFueraRango;
	private bool combateActivado;

	private float maxMovementPaseo = 8;

	/// <summary>
	/// Walking speed as captured by IniciarScripts; wandering halves it, and entering the trigger
	/// restores it.
	/// </summary>
	private float velocidadMovInicial = -1;

	/// <summary>
	/// Names of colliders in range, each stored as "/#name#".
	/// </summary>
	public string listaPlayersARango = string.Empty;

	CharSpec lastFocusCS;

	private void Start () {
		ComprobarAutoridad ();
		IniciarDatosBasicos();
		// Runs after IniciarDatosBasicos, so the sphere radius and spawn point are already set.
		charInvo =  transform.parent.gameObject.GetComponent<CharInvo>();
		effectsControl = GameObject.Find ("ControlEfectos").GetComponent<EffectsControl> ();
		habilidadesMethods = transform.parent.FindChild ("HabilidadesMethods").GetComponent<EnemySpells> ();
	}
	
	private void Update () {
		if (charInvo.mainPlayer != null) {
			// charSpec stays null until mainPlayer exists, so the combat components are fetched
			// once, on the first frame they can be.
			if (charInvo.mainPlayer != null && charSpec == null) {
				IniciarScripts ();
			}
			ComprobarAutoridad ();
			if (charSpec != null && procesamientoActivado) {
				if (!charSpec.playerMuerto) {
					if (basicAtack.objetivo == null) {
						if(playerFueraRango && animationController.ReadState() == AnimationController.Estados.stand){
							if(PhotonNetwork.isMasterClient || !PhotonNetwork.connected){
								// With no target, the enemy is removed when playerFueraRango is
								// set and it stands idle; the master or an offline client destroys
								// it through Photon, and other clients destroy it only locally.
								PhotonNetwork.Destroy(transform.parent.gameObject);
							}else{
								Destroy(transform.parent.gameObject);
							}
						}else{
							PasearSinObjetivo();
						}
					} else {
						for (int i = 0; i < charSpec.habilidades.Length; i++) {
							// Only abilities with a positive tiempoReespawn are tried; each one is
							// range checked against the current target unless it needs no target.
							if (charSpec.habilidades [i].tiempoReespawn > 0) {
								if (charSpec.habilidades [i].requiereObjetivo) {
									if (charSpec.habilidades [i].requiereMelee) {
										if (IsInMeleeRangeOf (basicAtack.objetivo.transform, basicAtack.meleeRange)) {
											LogicaEjecutarHabilidad (i);
										}
									} else {
										if (IsInMeleeRangeOf (basicAtack.objetivo.transform, charSpec.habilidades [i].rangoHabilidad)) {
											LogicaEjecutarHabilidad (i);
										}
									}
								} else {
									LogicaEjecutarHabilidad (i);
								}
							}
						}
					}
				}
				if (!basicAtack.enCombate && combateActivado) {
					// Regenerates an eighth of total health per second, but only once the enemy
					// has fought. With vidaTotal 800, that is 100 per second, up to vidaTotal.
					charSpec.vidaActual = Mathf.Min(charSpec.vidaActual + (charSpec.vidaTotal / 8) * Time.deltaTime, charSpec.vidaTotal);
				} else {
					if (basicAtack.enCombate) {
						combateActivado = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts at 50, so the first ability can fire at once if charSpec.tiempoEntreHabilidades is
	/// below 50.
	/// </summary>
	private float tiempoEntreHabilidades = 50;
	
	/// <summary>
	/// Gated by two timers: tiempoEntreHabilidades must exceed charSpec.tiempoEntreHabilidades,
	/// then tiempoDePorcentaje must pass one second before a roll against probabilidadHabilidades.
	/// A failed roll resets only the second timer, so the next roll comes about a second later. It
	/// runs once for each eligible ability each frame, so a timer that is still counting gains
	/// deltaTime on each of those calls.
	/// </summary>
	void LogicaEjecutarHabilidad (int i) {
		if (tiempoEntreHabilidades > charSpec.tiempoEntreHabilidades) {
			if (tiempoDePorcentaje > 1) {
				if (CRandom.Range (0f, 100f) < charSpec.probabilidadHabilidades) {
					if (!charSpec.habilidades [i].enReespawn) {
						if (charSpec.habilidades [i].metodoAccion != string.Empty) {
							// Starts the coroutine named by metodoAccion on EnemySpells, passing
							// mainPlayer.
							habilidadesMethods.StartCoroutine (charSpec.habilidades [i].metodoAccion, charInvo.mainPlayer);
						}
						// A negative onlyEnemyEffect means the ability has no effect; otherwise it
						// is an index into effectsControl.effects, applied to the enemy itself for
						// beneficio or to the target for perjuicio.
						if (charSpec.habilidades [i].onlyEnemyEffect >= 0) {
							if (charSpec.habilidades [i].emisorEfecto == EffectsControl.Effects.emisoresEfecto.beneficio) {
								GenerarEfecto (charInvo.gameObject, charSpec.habilidades [i].onlyEnemyEffect);
							} else if (charSpec.habilidades [i].emisorEfecto == EffectsControl.Effects.emisoresEfecto.perjuicio) {
								GenerarEfecto (basicAtack.objetivo, charSpec.habilidades [i].onlyEnemyEffect);
							}
						}
						
						CambiarAnimacionHabilidad (i);
						charSpec.habilidades [i].enReespawn = true;
						// tiempoDePorcentaje is not reset here, so after the next gap a roll can
						// happen at once.
						tiempoEntreHabilidades = 0;
					}
				} else {
					tiempoDePorcentaje = 0;
				}
			} else {
				tiempoDePorcentaje += 1 * Time.deltaTime;
			}
		} else {
			tiempoEntreHabilidades += 1 * Time.deltaTime;
		}
	}
	
	void CambiarAnimacionHabilidad (int i) {
		// Only indices 0 to 3 have an animation; other abilities still fire, with no animation
		// change.
		switch (i) {
		case 0:
			animationController.ForceChangeState (AnimationController.Estados.habilidad1);
			break;
		case 1:
			animationController.ForceChangeState (AnimationController.Estados.habilidad2);
			break;
		case 2:
			animationController.ForceChangeState (AnimationController.Estados.habilidad3);
			break;
		case 3:
			animationController.ForceChangeState (AnimationController.Estados.habilidad4);
			break;
		}
	}
	
	private void OnTriggerEnter(Collider otherCollider){
		ControlColliderInArea (otherCollider, CollisionType.enter);
	}
	private void OnTriggerStay(Collider otherCollider){
		ControlColliderInArea (otherCollider, CollisionType.stay);
	}
	private void OnTriggerExit(Collider otherCollider){
		ControlColliderInArea (otherCollider, CollisionType.exit);
	}
	
	/// <summary>
	/// Stay events re-run this on every physics step, so aggro is compared again and again while
	/// players remain inside.
	/// </summary>
	void ControlColliderInArea (Collider otherCollider, CollisionType collisionType) {
		if (charInvo.mainPlayer != null && charSpec != null) {
			if (procesamientoActivado && !charSpec.playerMuerto) {
				if (otherCollider.gameObject.tag == "MainPlayer") {
                    if (collisionType == CollisionType.enter) {
                        // Entering restores full speed, undoing the half speed set by
                        // PasearSinObjetivo.
                        charSpec.velocidadMovimiento = velocidadMovInicial;
                    }

                    CharSpec playerCS = otherCollider.gameObject.GetComponent<CharInvo>().mainPlayer.GetComponent<CharSpec>();
					if (collisionType != CollisionType.exit && !playerCS.playerMuerto && !playerFueraRango && playerCS.vidaActual > 0) {
						int extraPorcentage = 0;
						if (basicAtack.objetivo == null) {
							// Having no target adds 35 to the aggro score. For example, with a
							// target at lastAgro 40, a player with agroEnemigo 30 scores 30 and
							// does not take the focus.
							extraPorcentage = 35;
						}
						if (lastAgro < playerCS.agroEnemigo + extraPorcentage) {
							lastFocusCS = playerCS;
							lastAgro = playerCS.agroEnemigo + extraPorcentage;
							basicAtack.activado = true;

                            basicAtack.objetivo = otherCollider.gameObject;
							
							if (!charSpec.dungeonEnemy) {
								// Non-dungeon enemies widen their sphere to areaDispersion (25) so
								// the target is kept farther away.
								gameObject.GetComponent<SphereCollider> ().radius = areaDispersion;
							}
						}
					} else {
						// The exit, death or out-of-range case drops combat only when it is the
						// focused player: the radius shrinks back, aggro resets to -1 and the
						// enemy walks back to posicionInicial.
						if (playerCS == lastFocusCS) {
							gameObject.GetComponent<SphereCollider> ().radius = areaVision;
							movement.SetCurrentObjetivo (null, false);
							basicAtack.activado = false;
							basicAtack.objetivo = null;
							lastAgro = -1;
							movement.movement = true;
							movement.transformMovement = posicionInicial;
						}
					}
				}
			}
			// Matches by name rather than by tag, and runs even when procesamientoActivado is
			// false.
			if (otherCollider.name.Contains ("MainPlayer")) {
				// Relies on the enum order enter, stay, exit.
				if (collisionType <= CollisionType.stay) {
					if (!listaPlayersARango.Contains ("#" + otherCollider.name + "#")) {
						listaPlayersARango += "/#" + otherCollider.name + "#";
					}
				} else {
					if (collisionType == CollisionType.exit && listaPlayersARango.Contains ("#" + otherCollider.name + "#")) {
						// Only the "#name#" part is removed, so its leading "/" stays in the
						// string.
						listaPlayersARango = listaPlayersARango.Remove (listaPlayersARango.IndexOf ("#" + otherCollider.name + "#"), ("#" + otherCollider.name + "#").Length);
					}
				}
			}
		}
	}
	
	private void PasearSinObjetivo () {
		if (charSpec.pasearSinObjetivo) {
			if (tempTiempoPaseo >= tiempoPaseo && animationController.ReadState() == AnimationController.Estados.stand) {
				// Picks a random point in a square of ±8 around the spawn point, at the current
				// height.
				movement.transformMovement = new Vector3 (CRandom.Range (posicionInicial.x - maxMovementPaseo, posicionInicial.x + maxMovementPaseo), transform.position.y, CRandom.Range (posicionInicial.z - maxMovementPaseo, posicionInicial.z + maxMovementPaseo));
				charSpec.velocidadMovimiento = velocidadMovInicial / 2;
				animationController.ChangeState (AnimationController.Estados.walk);
				tempTiempoPaseo = 0;
			} else {
				tempTiempoPaseo += 1 * Time.deltaTime;
			}
		}
	}
	
	void IniciarDatosBasicos () {
		gameObject.GetComponent<SphereCollider> ().radius = areaVision;
		posicionInicial = transform.position;
		// With the default of 5, the wander interval becomes a random value from 3 to 15 seconds.
		tiempoPaseo = CRandom.Range (tiempoPaseo - 2, tiempoPaseo + 10);
	}
	
	void IniciarScripts () {
		charSpec = charInvo.mainPlayer.GetComponent<CharSpec>();
		animationController = charInvo.mainPlayer.GetComponent<AnimationController>();
		basicAtack = charInvo.mainPlayer.GetComponent<BasicAtack>();
		movement = transform.parent.GetComponent<Movement>();
		velocidadMovInicial = charSpec.velocidadMovimiento;
	}
	
	void ComprobarAutoridad () {
		if (GameLogic.connected && !PhotonNetwork.isMasterClient) {
			procesamientoActivado = false;
		} else {
			procesamientoActivado = true;
		}
	}
	
	public void RepartirBotin (int idEnemigo) {
        // Base loot varies from 70% to 130% and is scaled by the enemy's level, then truncated.
        // For example, coinsLoot 10 at level 3 gives 21 to 39.
        int coinsLooted = (int)(CRandom.Range(EnemiesControl.instance.enemies[idEnemigo].coinsLoot * 0.7f, EnemiesControl.instance.enemies[idEnemigo].coinsLoot * 1.3f) * charSpec.nivelPersonaje);
		int expLooted = (int)(CRandom.Range(EnemiesControl.instance.enemies[idEnemigo].expLoot * 0.7f, EnemiesControl.instance.enemies[idEnemigo].expLoot * 1.3f) * charSpec.nivelPersonaje);

		if (PlayerController.instance.ReadyBoostExp ()) {
			expLooted *= 2;
		}
		if (PlayerController.instance.ReadyBoostCoins ()) {
			coinsLooted *= 2;
		}
		
		PlayerController.instance.UpdatePlayerCoins (coinsLooted);
		if (PlayerController.instance.GetPlayerLevel () < PlayerController.maxPlayerLevel) {
			PlayerController.instance.UpdatePlayerExp (expLooted);
		}
		// Drops allowed: 1, or 2 with the item boost, plus 2 at player level 10 or below, or plus
		// 1 up to level 20.
		int lootCount = 1;
		float extraProbabilidadLoot = 0;
		if (PlayerController.instance.ReadyBoostItems ()) {
			lootCount = 2;
			extraProbabilidadLoot = 2.5f;
		}
		if (PlayerController.instance.GetPlayerLevel () <= 10) {
			lootCount += 2;
		} else {
			if (PlayerController.instance.GetPlayerLevel () <= 20) {
				lootCount += 1;
			}
		}
		// Items are rolled in table order and the loop stops once lootCount items have dropped, so
		// later entries may never be rolled.
		for (int i = 0, j = 0; i < EnemiesControl.instance.enemies [idEnemigo].itemsLoot.Length && j < lootCount; i++) {
			float probabilidad = CRandom.Range (0f, 100f);
			if (probabilidad + extraProbabilidadLoot < EnemiesControl.instance.enemies [idEnemigo].itemsLoot [i].porcentajeLoot) {
				ItemsControl.instance.items [EnemiesControl.instance.enemies [idEnemigo].itemsLoot [i].idItem].CogerItem (1);
				MissionsControl.instance.CogerItem (ItemsControl.instance.items [EnemiesControl.instance.enemies [idEnemigo].itemsLoot [i].idItem].asignedMissions);
				j++;
			}
		}
	}
	
	public bool IsInMeleeRangeOf(Transform target, float range) {
		float distance = Vector3.Distance(transform.position, target.position);
		// Uses a strict, full 3D distance comparison.
		return distance < range;
	}
	
	void GenerarEfecto (GameObject objetivo, int efecto) {
		if (GameLogic.connected) {
			// Joins the effect index, the local player's level and the enemy's attack, spell power
			// and critical values with dashes, then sends them by RPC to all clients.
			string mensajeEfecto = efecto + "-" + PlayerController.instance.GetPlayerLevel () + "-" + charSpec.ataque + "-" + charSpec.poderHechizos + "-" + charSpec.golpeCritico;
			objetivo.GetComponent<PhotonView> ().RPC ("GenerarEfecto", PhotonTargets.All, mensajeEfecto);	
		} else {
			objetivo.GetComponent<CharInvo>().mainPlayer.GetComponent<CharEffects>().GenerarEfecto(effectsControl.effects[efecto], PlayerController.instance.GetPlayerLevel(), charSpec.ataque, charSpec.poderHechizos, charSpec.golpeCritico);
		}
	}

    /// <summary>
    /// Seconds since the last failed ability roll; a roll is made only once it exceeds one.
    /// </summary>
    private float tiempoDePorcentaje = 0;
}
