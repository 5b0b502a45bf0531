/*
 * Drives a character's automatic basic attack each frame. While activado is set and the owner is
 * alive, it attacks objetivo when it is within meleeRange, and otherwise walks toward it or just
 * turns to face it. Start caches components from the parent and from its CharInvo's mainPlayer.
 * Attacks go through AtackOnTime, gated by a cooldown that Update counts down. Each attack rolls a
 * critical, plays a sound, may launch a projectile through InvocarProyectil, then applies damage,
 * lifesteal and fury. SelectObjetive sets the target, and selecting the same target again turns on
 * walking toward it.
 */
using UnityEngine;
using System.Collections;

public class BasicAtack : MonoBehaviour {
	CharInvo charInvo;
	GameObject mainPlayer;
	Movement scriptMovement;
	AnimationController animaciones;
	CharSpec charSpec;

	[HideInInspector]
	public bool activado;
	public GameObject objetivo;
	[HideInInspector]
	public bool moveToObjetive;
	[HideInInspector]
	public bool enCombate;
	[HideInInspector]
	public float contadorCombate;

	[HideInInspector]
	public float cooldown;
	public float meleeRange = 3.0f;
	[HideInInspector]
	
	public float rotationSpeed = 10.0f; 
	[HideInInspector]
	public bool habilidadWithRotate;
	[HideInInspector]
	public bool doubleTouchToWalk;
	[HideInInspector]
	public bool objetivoAmistoso;
	
	public GameObject proyectil;
	public GameObject proyectilCritico;
	/// <summary>
	/// Fraction of velocidadAtaque to wait before the projectile spawns. For example, 0.5 with
	/// velocidadAtaque 2 waits 1 second.
	/// </summary>
	public float delayProyectile;
	/// <summary>
	/// One entry is picked at random per normal attack, and an empty array plays nothing.
	/// </summary>
	public string[] atackSound = new string[]{"SWORD Swing Hit Solid Metal Bright (mono)"};
	public string[] criticAtackSound = new string[]{"SWORD Swing Hit Solid Metal Bright (mono)"};

	/// <summary>
	/// The target position is flattened to this object's height so the rotation stays horizontal.
	/// </summary>
	Vector3 finalPositionTarget;

	void Start () {
		mainPlayer = transform.parent.gameObject;
		scriptMovement = mainPlayer.GetComponent<Movement>();
		// Animation and stats come from the CharInvo's mainPlayer, not from the parent itself.
		animaciones = mainPlayer.GetComponent<CharInvo>().mainPlayer.GetComponent<AnimationController>();
		charSpec = mainPlayer.GetComponent<CharInvo>().mainPlayer.GetComponent<CharSpec>();
		charInvo = transform.parent.gameObject.GetComponent<CharInvo>();
	}
	

	void Update () {

		//Comienzo el algoritmo de ataque continuo
		if (activado && !charSpec.playerMuerto) {
			try {
				//Miramos si está en rango, si está en rango lo observamos y atacamos, si no lo está le pedimos que se ponga en rango
				if(IsInMeleeRangeOf(objetivo.transform)){

					// A non-summoned character attacks only when charSpec.HabilidadesActivas() is
					// true. Summoned enemies attack without that check.
					if(!charInvo.invocarEnemigo){
						if(charSpec.HabilidadesActivas()){
							AIAtackOnTime();
						}
					}else{
						AIAtackOnTime();
					}

				}else if(moveToObjetive || !doubleTouchToWalk){
							
					// Out of range: walks unless doubleTouchToWalk is on and the target has not
					// been selected a second time.
					MoveTowards(objetivo.transform);

				}else if(doubleTouchToWalk && objetivo != null){
					
					// Keeps a running attack animation from being replaced by the battle pose.
					if(animaciones.ReadState() != AnimationController.Estados.basicAtack && animaciones.ReadState() != AnimationController.Estados.basicAtackCritic){
						animaciones.ChangeState(AnimationController.Estados.enBatalla);
					}

					RotateTowards(objetivo.transform);	
				}

			} catch {
				if(!GameLogic.connected){ //solo lo hago offline, porque en el online la posición se modifica constantemente aunque no exista, así evito que me elimine las cosas cuando me conecto
					scriptMovement.SetCurrentObjetivo(null, false);
					objetivo = null;
					activado = false;
				}
			}
	
		}

		//Significa que nuestro personaje no está en uso, lo desactivamos para que no corra e igualmente use los ataques recibidos del Souldier que lo manipula
		if(objetivo == null){
			moveToObjetive = false;
		}else if(objetivo.GetComponent<CharInvo>().mainPlayer.GetComponent<CharSpec>().playerMuerto){
			objetivo = null;
		}
		
		//cuando usamos un a habilidad, siempre debemos rotar al player para que mire a su objetivo
		if(habilidadWithRotate && objetivo != null){
			RotateTowards(objetivo.transform);
		}
		
		//Temporizador general del contador de ataques
		if(cooldown >= 0) {
			cooldown-= 1 * Time.deltaTime;
		}

		if(enCombate){
			if(contadorCombate < 10){
				contadorCombate += 1 * Time.deltaTime;
			}else{
				enCombate = false;
				contadorCombate = 0;
			}
		}
	}

	/// <summary>
	/// Runs every frame while the target is in range, and so starts an AtackOnTime coroutine every
	/// frame. Only one whose cooldown has run out actually attacks.
	/// </summary>
	void AIAtackOnTime(){
		scriptMovement.StopMovement();
		if(animaciones.ReadState() != AnimationController.Estados.basicAtack && animaciones.ReadState() != AnimationController.Estados.basicAtackCritic){
			animaciones.ChangeState(AnimationController.Estados.enBatalla);
		}
		RotateTowards(objetivo.transform);

		//Si el objetivo es I2ZonaTelep sólo enfocamos a nuestro player, peo no atacamos
		if(!objetivoAmistoso){
			StartCoroutine(AtackOnTime(objetivo));
		}
		//Atack de forma continua
	}


	IEnumerator AtackOnTime(GameObject objetivoAtack){

		// The check and the reset of cooldown both happen before the first yield, so coroutines
		// started on later frames see the new cooldown and exit at once.
		if(cooldown <= 0){

			

			cooldown = charSpec.velocidadAtaque;

			// Compared with golpeCritico. For example, with golpeCritico 25 a roll of 20 is
			// critical and a roll of 30 is not.
			float tiradaCritico = CRandom.Range(0,100);
			float criticoFinal = 0;
			if(tiradaCritico <= charSpec.golpeCritico){
				// DamageReceived gets 100 as the critical value on a critical and 0 on a normal
				// hit.
				criticoFinal = 100;
				animaciones.ChangeState(AnimationController.Estados.basicAtackCritic);
				
				//SOnido para el atake critico
				if(criticAtackSound.Length > 0){
					SoundManager.PlaySFX(SoundManager.Load(criticAtackSound[Random.Range(0,criticAtackSound.Length)]),0.7f,0.4f);
				}
				
				if(proyectilCritico){
					// Waits until the projectile has spawned, after its delay, so damage below is
					// applied at spawn time rather than on impact.
					yield return StartCoroutine(InvocarProyectil(proyectilCritico, objetivoAtack, transform.position, transform.rotation));
				}
				
			}else{
				animaciones.ChangeState(AnimationController.Estados.basicAtack);
				
				//SOnido para el atake normal
				if(atackSound.Length > 0){
					SoundManager.PlaySFX(SoundManager.Load(atackSound[Random.Range(0,atackSound.Length)]),0.7f,0.4f);
				}
				
				if(proyectil){
					yield return StartCoroutine(InvocarProyectil(proyectil, objetivoAtack, transform.position, transform.rotation));
				}
			}
			// A target destroyed while the projectile flew takes no hit.
			if(objetivoAtack == null){
				yield break;
			}
			// The target's own CharSpec computes the damage, and the amount it returns drives
			// lifesteal.
			float danioObjetivo = objetivoAtack.GetComponent<CharInvo>().charSpec.DamageReceived(charSpec.ataque, charSpec.poderHechizos, criticoFinal, CharSpec.Habilidades.DamageTypes.fisico, false);

			if(charSpec.lifesteal > 0){
				// Heals by the damage dealt times lifesteal divided by 100.
				charSpec.vidaActual += danioObjetivo * (charSpec.lifesteal/100);
			}
			if(charSpec.furia > 0){
				// Every hit adds 10 fury for characters whose furia is above zero.
				charSpec.furiaActual += 10;
			}
			

			// Restarts the 10-second combat timer.
			enCombate = true;
			contadorCombate = 0;

		}

	}

	public bool IsInMeleeRangeOf(Transform target){
		// Measured in full 3D, height included. The comparison is strict, so a target exactly
		// meleeRange away is out of range.
		float distance = Vector3.Distance(transform.position, target.position);
		bool enRangos = false;
		if (distance < meleeRange){
			enRangos = true;
		}
		return enRangos;
	}

	private void MoveTowards(Transform target){
		// Runs every frame while the target is out of range, so the walk state and the Movement
		// target are set again each frame.
		animaciones.ChangeState(AnimationController.Estados.walk);
		scriptMovement.SetCurrentObjetivo(target.gameObject, false);
		
		//anulamos el currentcheck point si es que hay, pues sino me lo pasaría.
		if(scriptMovement.currentCheckPoint != null){
			Destroy(scriptMovement.currentCheckPoint);
		}
	}

	private void RotateTowards(Transform target)
	{
		finalPositionTarget = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z);
		if(!charSpec.playerMuerto){
			Vector3 direction = (finalPositionTarget - mainPlayer.transform.position).normalized;
			Quaternion lookRotation = Quaternion.LookRotation(direction);
			// Turns the parent character, not this object, toward the target.
			mainPlayer.transform.rotation = Quaternion.Slerp(mainPlayer.transform.rotation, lookRotation, Time.deltaTime * rotationSpeed);
		}
	}

	/// <summary>
	/// Waits velocidadAtaque times delayProyectile seconds, then spawns the projectile if the
	/// target still exists. Online, the data array travels through PhotonNetwork.Instantiate.
	/// Offline, SpellOnlineValues and Proyectile.objetivo are set directly on the copy.
	/// </summary>
	public IEnumerator InvocarProyectil(GameObject proyectil, GameObject objetivo, Vector3 position, Quaternion rotation){
		
		yield return StartCoroutine(HerramientasSistema.instance.WaitForRealSeconds(charSpec.velocidadAtaque*delayProyectile));
		if(objetivo == null){
			yield break;
		}

		// Proyectile.Start reads index 6, the target's PhotonView viewID, when online, so the
		// order of this array matters.
		object[] data = new object[] {objetivo.name, proyectil.name+"-"+PlayerController.instance.GetPlayerLevel(), charSpec.ataque, charSpec.poderHechizos, charSpec.golpeCritico, transform.parent.GetComponent<PhotonView>().viewID, objetivo.GetComponent<PhotonView>().viewID, charInvo.invocarEnemigo, null};
		GameObject proyectilInvocada;

		if(GameLogic.connected){
			proyectilInvocada = PhotonNetwork.Instantiate(proyectil.name, position, rotation, 0, data);
			// The player's level is appended to the name; for example, prefab Arrow at level 5
			// becomes Arrow-5.
			proyectilInvocada.name = proyectil.name+"-"+PlayerController.instance.GetPlayerLevel();	
		}else{
			proyectilInvocada = (GameObject) Instantiate(proyectil, position, rotation);
			proyectilInvocada.name = proyectil.name+"-"+PlayerController.instance.GetPlayerLevel();
			//Asignamos estos valores para prevenir errores
			SpellOnlineValues localValues = proyectilInvocada.GetComponent<SpellOnlineValues>();
			localValues.ataque = charSpec.ataque;
			localValues.poderHechizos = charSpec.poderHechizos;
			localValues.golpeCritico = charSpec.golpeCritico;
			localValues.objetoInvocador = charInvo.mainPlayer;

			proyectilInvocada.GetComponent<Proyectile>().objetivo = objetivo;
			

		}
		

	}

	/// <summary>
	/// Ignores dead targets. Selecting the current target again sets moveToObjetive. A new target
	/// replaces the old one and leaves moveToObjetive as it was.
	/// </summary>
	public void SelectObjetive(GameObject objetivoS){
		objetivoAmistoso = false;
		if(!objetivoS.GetComponent<CharInvo>().mainPlayer.GetComponent<CharSpec>().playerMuerto){
			if((objetivo != null) && (objetivo == objetivoS)){
				moveToObjetive = true;
			}else{
				objetivo = objetivoS;
			}
		}
	}
	
	/// <summary>
	/// Splits the AI child's listaPlayersARango on '/', picks an entry at random, trims '#' and
	/// finds that GameObject by name. For example, "#A#/#B#" yields A or B. If the lookup throws,
	/// the current objetivo is returned instead.
	/// </summary>
	public GameObject ObjetivoAleatorio(){
		GameObject objetivoAtack = objetivo;
		AIEnemies IARolando = transform.parent.FindChild("AI").GetComponent<AIEnemies>();
		string[] totalEleccionesAI = IARolando.listaPlayersARango.Split('/');
		int numeroRandom = (int)CRandom.Range(0, totalEleccionesAI.Length);
		string jugadorPicado;
		jugadorPicado = totalEleccionesAI[numeroRandom].Trim('#');
		try {
			objetivoAtack = GameObject.Find(jugadorPicado);		
		} catch {
			Debug.Log("Error al buscar un heroe aleatorio desde ObjetivoAleatorio");
		}
		return objetivoAtack;
	}
}
