using UnityEngine;
using System.Collections;
#if UNITY_EDITOR 
using UnityEditor;
#endif


#pragma warning disable 219
#pragma warning disable 168


	public class EnemySpells : MonoBehaviour
	{
		//LISTA DE LOS HECHIZOS PARA LOS BOSSES
		private CharInvo charInvo;
		private CharSpec charSpec;
		private BasicAtack basicAtack;
		private EffectsControl effectsControl;
		private AnimationController animaciones;
		public GameObject H_TorbellinoWarrior;
		public GameObject H_Explosion_Infernal;
		public GameObject H_TorbellinoElectrico;
		public GameObject H_TormentaElectrica;
		public GameObject H_ArcaneDoom;
		public GameObject H_ArcaneThunder;
		public GameObject H_BarbarianDouble;
		public GameObject H_BarbarianDestroy;
		public GameObject H_SueloArrabio;
		public GameObject H_GolpeCalor;
		public GameObject H_DefensaAstral;
		public GameObject H_AguasTermales;
		public GameObject H_AguasDelTiempo;
		public GameObject H_FireMeteor;
		public GameObject H_Terremoto;
		public GameObject H_GritoInfernal;
		public GameObject H_Zarpazo;
		
		public void LateStart ()
		{
			charInvo = transform.parent.gameObject.GetComponent<CharInvo> ();
			charSpec = charInvo.mainPlayer.GetComponent<CharSpec> ();
			effectsControl = GameObject.Find ("ControlEfectos").GetComponent<EffectsControl> ();
			basicAtack = charInvo.mainPlayer.GetComponent<BasicAtack> ();
			animaciones = charInvo.mainPlayer.GetComponent<AnimationController> ();

		}



		IEnumerator TorbellinoWarrior (GameObject objetoLanzaHabilidad)
		{
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad4);
			basicAtack.activado = false;
			GameObject habilidadInvocada = InvocarHabilidad (H_TorbellinoWarrior, gameObject, transform.position, Quaternion.Euler (-90f, 0f, 0f));
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (10f));
			if (GameLogic.connected) {
				PhotonNetwork.Destroy (habilidadInvocada);
			} else {
				Destroy (habilidadInvocada);
			}
			animaciones.ForceChangeState (AnimationController.Estados.walk);
			basicAtack.activado=true;
			yield return new WaitForSeconds (0f);
		}

		IEnumerator ExplosionInfernal_Brujo (GameObject objetoLanzaHabilidad)
		{
			animaciones.ForceChangeState (AnimationController.Estados.habilidad4);
            basicAtack.activado=false;
			GenerarEfecto (transform.parent.gameObject, 8);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (3.6f));
            basicAtack.activado=true;
			InvocarHabilidad (H_Explosion_Infernal, null, transform.position, Quaternion.Euler (0f, 0f, 0f));
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (3.4f));
			animaciones.ForceChangeState (AnimationController.Estados.walk);
			charSpec.habilidades [3].activa = false;
			yield return new WaitForSeconds (0f);
		}

		IEnumerator GiroTrueno (GameObject objetoLanzaHabilidad)
		{
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad1);
			GameObject habilidadInvocada = InvocarHabilidad (H_TorbellinoElectrico, gameObject, transform.position, Quaternion.Euler (-90f, 0f, 0f));
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (10f));
			if (GameLogic.connected) {
				PhotonNetwork.Destroy (habilidadInvocada);
			} else {
				Destroy (habilidadInvocada);
			}
			yield return new WaitForSeconds (0f);
		}

		IEnumerator TormentaElectica (GameObject objetoLanzaHabilidad)
		{
			animaciones.ForceChangeState (AnimationController.Estados.habilidad4);
            basicAtack.activado=false;
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (3.6f));
            basicAtack.activado=true;
			// With no target left, the storm falls where the caster stands.
			GameObject habilidadInvocada = InvocarHabilidad (H_TormentaElectrica, basicAtack.objetivo, basicAtack.objetivo != null ? basicAtack.objetivo.transform.position : transform.position, Quaternion.Euler (0f, 0f, 0f));
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (3.4f));
			animaciones.ForceChangeState (AnimationController.Estados.walk);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (10f));
			if (GameLogic.connected) {
				PhotonNetwork.Destroy (habilidadInvocada);
			} else {
				Destroy (habilidadInvocada);
			}
			yield return new WaitForSeconds (0f);
		}

		IEnumerator ArcaneBall (GameObject objetoLanzaHabilidad)
		{
			animaciones.ForceChangeState (AnimationController.Estados.habilidad1);
			GameObject objetivoBasicAtack = basicAtack.ObjetivoAleatorio ();
			if (objetivoBasicAtack != null) {
				float finalDamage = charSpec.poderHechizos * 0.7f;
				InvocarHabilidad (H_ArcaneThunder, objetivoBasicAtack, objetivoBasicAtack.transform.position, Quaternion.Euler (-90f, 0f, 0f));
				yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (0.15f));
				objetivoBasicAtack.GetComponent<CharInvo> ().charSpec.DamageReceived (charSpec.ataque, finalDamage, charSpec.golpeCritico, CharSpec.Habilidades.DamageTypes.magico, true);
				yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (0.15f));
				objetivoBasicAtack.GetComponent<CharInvo> ().charSpec.DamageReceived (charSpec.ataque, finalDamage, charSpec.golpeCritico, CharSpec.Habilidades.DamageTypes.magico, true);
				yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (0.15f));
				objetivoBasicAtack.GetComponent<CharInvo> ().charSpec.DamageReceived (charSpec.ataque, finalDamage, charSpec.golpeCritico, CharSpec.Habilidades.DamageTypes.magico, true);
				yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (0.15f));
				objetivoBasicAtack.GetComponent<CharInvo> ().charSpec.DamageReceived (charSpec.ataque, finalDamage, charSpec.golpeCritico, CharSpec.Habilidades.DamageTypes.magico, true);
				GenerarEfecto (transform.parent.gameObject, 35);
			}
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (1f));
			animaciones.ChangeState (AnimationController.Estados.walk);
			yield return new WaitForSeconds (0f);
		}

		IEnumerator ArcaneDoom (GameObject objetoLanzaHabilidad)
		{
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad2);
			GameObject habilidadInvocada = InvocarHabilidad (H_ArcaneDoom, gameObject, new Vector3(transform.position.x,transform.position.y+0.6f,transform.position.z), Quaternion.Euler (90f, 0f, 0f));
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (1.5f));
			animaciones.ForceChangeState (AnimationController.Estados.walk);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (1.5f));
			if (GameLogic.connected) {
				PhotonNetwork.Destroy (habilidadInvocada);
			} else {
				Destroy (habilidadInvocada);
			}
			yield return new WaitForSeconds (0f);
		}

		IEnumerator H_Barbarian_Double (GameObject objetoLanzaHabilidad)
		{
			GameObject objetivoBasicAtack = basicAtack.ObjetivoAleatorio ();
			charSpec.habilidades [2].activa = true;
			GameObject habilidadInvocada = null;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad3);
			SoundManager.PlaySFX (SoundManager.Load ("Female_Attack_10_VoxA"), 1.5f);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (0.2f));
			SoundManager.PlaySFX (SoundManager.Load ("Female_Attack_07_VoxA"), 1.5f);
			if (objetivoBasicAtack != null) {
				float finalDamage = charSpec.ataque * 2.5f;
				float finalDamageSpell = charSpec.poderHechizos * 2.5f;
				float danioObjetivo = objetivoBasicAtack.GetComponent<CharInvo> ().charSpec.DamageReceived (finalDamage, finalDamageSpell, charSpec.golpeCritico, CharSpec.Habilidades.DamageTypes.mixto, true);
				if (charSpec.lifesteal > 0f) {
					charSpec.vidaActual += danioObjetivo * (charSpec.lifesteal / 100f);
				}
				habilidadInvocada = InvocarHabilidad (H_BarbarianDouble, objetivoBasicAtack, new Vector3 (objetivoBasicAtack.transform.position.x, objetivoBasicAtack.transform.position.y + 0.66f, objetivoBasicAtack.transform.position.z + 0.09f), Quaternion.Euler (0f, 0f, 0f));
				yield return new WaitForSeconds (0f);
			}
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (0.4f));       
			animaciones.ChangeState (AnimationController.Estados.walk);
			charSpec.habilidades [2].activa = false;
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (1.5f));
			if (GameLogic.connected) {
				PhotonNetwork.Destroy (habilidadInvocada);
			} else {
				Destroy (habilidadInvocada);
			}
		}

		IEnumerator H_Barbarian_Cyclon (GameObject objetoLanzaHabilidad)
		{
			animaciones.ForceChangeState (AnimationController.Estados.habilidad4);
			
			SoundManager.PlaySFX (SoundManager.Load ("Female_Attack_07_VoxA"), 1.5f);
			
			GameObject habilidadInvocada = InvocarHabilidad (H_BarbarianDestroy, gameObject, gameObject.transform.position, Quaternion.Euler (0f, 0f, 0f));
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (1.4f));
			animaciones.ChangeState (AnimationController.Estados.walk);
			charSpec.habilidades [3].activa = false;
			yield return new WaitForSeconds (0f);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (3f));
			if (GameLogic.connected) {
				PhotonNetwork.Destroy (habilidadInvocada);
			} else {
				Destroy (habilidadInvocada);
			}
		}

		IEnumerator DefensaAstral (GameObject objetoLanzaHabilidad)
		{
			charSpec.habilidades [1].activa = true;
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad2);
			GenerarEfecto (transform.parent.gameObject, 66);
			SoundManager.PlaySFX (SoundManager.Load ("Female_Jump_05_VoxA"), 1.5f);
			GameObject habilidadInvocada = InvocarHabilidad (H_DefensaAstral, gameObject, transform.position, Quaternion.Euler (0f, 0f, 0f));
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (2f));
			animaciones.ForceChangeState (AnimationController.Estados.walk);
			yield return new WaitForSeconds (0f);
			if (GameLogic.connected) {
				PhotonNetwork.Destroy (habilidadInvocada);
			} else {
				Destroy (habilidadInvocada);
			}
			charSpec.habilidades [1].activa = false;
		}

		IEnumerator AguasTermales (GameObject objetoLanzaHabilidad)
		{
			charSpec.habilidades [2].activa = true;
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad3);
			SoundManager.PlaySFX (SoundManager.Load ("Female_BattleStart_03_VoxA"), 1.5f);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (0.3f));	
			GameObject habilidadInvocada = InvocarHabilidad (H_AguasTermales, gameObject, new Vector3(transform.position.x,transform.position.y+0.75f,transform.position.z), Quaternion.Euler (0f, 0f, 0f));
			GenerarEfecto (transform.parent.gameObject, 67);
			animaciones.ChangeState (AnimationController.Estados.walk);
			charSpec.habilidades [2].activa = false;
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (10f));
			if (GameLogic.connected) {
				PhotonNetwork.Destroy (habilidadInvocada);
			} else {
				Destroy (habilidadInvocada);
			}
		}

		IEnumerator AguasDelTiempo (GameObject objetoLanzaHabilidad)
		{
			charSpec.habilidades [3].activa = true;
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState(AnimationController.Estados.habilidad4);
			SoundManager.PlaySFX (SoundManager.Load ("Female_BattleWon_09_VoxA"), 1.5f);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (0.3f));	             
			GameObject habilidadInvocada = InvocarHabilidad (H_AguasDelTiempo, gameObject, transform.position, Quaternion.Euler (90f, 0f, 0f));
			GenerarEfecto (transform.parent.gameObject, 68);
			animaciones.ChangeState (AnimationController.Estados.walk);
			charSpec.habilidades [3].activa = false;
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (6f));
			if (GameLogic.connected) {
				PhotonNetwork.Destroy (habilidadInvocada);
			} else {
				Destroy (habilidadInvocada);
			}
		}

		IEnumerator GolpeCalor_Tideon (GameObject objetoLanzaHabilidad)
		{
			GameObject objetivoBasicAtack = basicAtack.ObjetivoAleatorio ();
			charSpec.habilidades[0].activa=true;
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad1);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (0.2f));
			if (objetivoBasicAtack != null) {			
				InvocarHabilidad (H_GolpeCalor, objetivoBasicAtack, objetivoBasicAtack.transform.position, Quaternion.Euler (-90f, 0f, 0f));
				objetivoBasicAtack.GetComponent<CharInvo> ().charSpec.DamageReceived (charSpec.ataque, charSpec.poderHechizos, charSpec.golpeCritico, CharSpec.Habilidades.DamageTypes.fisico, false);
				GenerarEfecto (objetivoBasicAtack, 50);
			}
			yield return new WaitForSeconds (0f);
			animaciones.ChangeState (AnimationController.Estados.walk);
			charSpec.habilidades[0].activa=false;
		}

		IEnumerator H_SueloArrabio_Tideon (GameObject objetoLanzaHabilidad)
		{
			GameObject objetivoBasicAtack = basicAtack.ObjetivoAleatorio ();			
			charSpec.habilidades[2].activa=true;
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad3);
			SoundManager.PlaySFX (SoundManager.Load ("Magic_MortarCannon"), 1.5f);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (0.4f));
			if (objetivoBasicAtack != null) {
				objetivoBasicAtack.GetComponent<CharInvo> ().charSpec.DamageReceived (charSpec.ataque * 2f, charSpec.poderHechizos, charSpec.golpeCritico, CharSpec.Habilidades.DamageTypes.fisico, false);
				InvocarHabilidad (H_SueloArrabio, null, objetivoBasicAtack.transform.position, H_SueloArrabio.transform.rotation);
			}
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (0.4f));
			animaciones.ChangeState (AnimationController.Estados.walk);
			charSpec.habilidades[2].activa=false;
		}

		IEnumerator H_Terremoto_DemonBoss (GameObject objetoLanzaHabilidad)
		{
			charSpec.habilidades [0].activa = true;
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad1);
			GameObject habilidadInvocada = InvocarHabilidad (H_Terremoto, gameObject, transform.position, transform.rotation);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (3.5f));
			animaciones.ChangeState (AnimationController.Estados.walk);
			charSpec.habilidades [0].activa = false;
			if (GameLogic.connected) {
				PhotonNetwork.Destroy (habilidadInvocada);
			} else {
				Destroy (habilidadInvocada);
			}
		}

		IEnumerator H_Zarpazo_DemonBoss (GameObject objetoLanzaHabilidad)
		{
			charSpec.habilidades [1].activa = true;
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad2);
			GameObject habilidadInvocada = InvocarHabilidad (H_Zarpazo, gameObject, transform.position, transform.rotation);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (1.5f));
			animaciones.ChangeState (AnimationController.Estados.walk);
			charSpec.habilidades [1].activa = false;
		}
		
		IEnumerator H_GritoInfernal_DemonBoss (GameObject objetoLanzaHabilidad)
		{
			charSpec.habilidades [2].activa = true;
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad3);
			GameObject habilidadInvocada = InvocarHabilidad (H_GritoInfernal, gameObject, transform.position, transform.rotation);
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (3.5f));
			animaciones.ChangeState (AnimationController.Estados.walk);
			charSpec.habilidades [2].activa = false;
			if (GameLogic.connected) {
				PhotonNetwork.Destroy (habilidadInvocada);
			} else {
				Destroy (habilidadInvocada);
			}
		}

		IEnumerator H_Meteoro_DemonBoss (GameObject objetoLanzaHabilidad)
		{
			GameObject objetivoBasicAtack = basicAtack.ObjetivoAleatorio ();
			charSpec.habilidades [3].activa = true;
			basicAtack.cooldown = charSpec.velocidadAtaque;
			animaciones.ForceChangeState (AnimationController.Estados.habilidad4);
			if (objetivoBasicAtack != null) {
				InvocarHabilidad (H_FireMeteor, objetivoBasicAtack, objetivoBasicAtack.transform.position, transform.rotation);
			}
			yield return StartCoroutine (HerramientasSistema.instance.WaitForRealSeconds (3.5f));
			animaciones.ChangeState (AnimationController.Estados.walk);
			charSpec.habilidades [3].activa = false;
		}


//FUNCIONES GENERICAS----

		private GameObject InvocarHabilidad (GameObject habilidad, GameObject objetivo, Vector3 position, Quaternion rotation)
		{
			GameObject objetoInstanciado;
			object[] parametros = new object[9];
			
			if(objetivo == gameObject){
				parametros[0] = charInvo.m_PhotonView.viewID;
			}else{
				if (objetivo != null) {
					parametros[0] = objetivo.name;
				}else{
					parametros[0] = "ObjetivoNullNoObjetive";
				}
			}
			parametros [1] = habilidad.name + "-" + PlayerController.instance.GetPlayerLevel ();
			parametros [2] = charSpec.ataque;
			parametros [3] = charSpec.poderHechizos;
			parametros [4] = charSpec.golpeCritico;
			parametros[5] = transform.parent.GetComponent<PhotonView>().viewID;	//Añadimos uno mas al array para que el hechizo sepa quien lo lanza.
			parametros[7] = charSpec.nivelPersonaje;
			parametros[8] = charInvo.invocarEnemigo;
			
			if (GameLogic.connected) {
				objetoInstanciado = PhotonNetwork.Instantiate (habilidad.name, position, rotation, 0,parametros);	
				objetoInstanciado.name = habilidad.name + "-" + PlayerController.instance.GetPlayerLevel ();
			} else {
				objetoInstanciado = (GameObject)Instantiate (habilidad, position, rotation);
				objetoInstanciado.name = habilidad.name + "-" + PlayerController.instance.GetPlayerLevel ();
			}
			SpellOnlineValues objetoInvocado_SpellOnlineValues = objetoInstanciado.GetComponent<SpellOnlineValues> ();
			objetoInvocado_SpellOnlineValues.ataque = charSpec.ataque;	//Le pasa a cada habilidad los valores 
			objetoInvocado_SpellOnlineValues.poderHechizos = charSpec.poderHechizos;		//con lo que se calcula el danio en base
			objetoInvocado_SpellOnlineValues.golpeCritico = charSpec.golpeCritico;
			objetoInvocado_SpellOnlineValues.objetoInvocador = transform.parent.gameObject;
			if (objetivo != null) {
				objetoInstanciado.transform.parent = objetivo.transform;
			}
			return objetoInstanciado;
		}
		
		private void GenerarEfecto (GameObject objetivo, int efecto)
		{
			string parametros;
			if (GameLogic.connected) { //si estamos conectados a photon, 
				parametros = efecto+"-"+ PlayerController.instance.GetPlayerLevel () +"-"+charSpec.ataque+"-"+charSpec.poderHechizos+"-"+charSpec.golpeCritico;	//se llama al RPC pasandole el nombre del efecto y el objetivo es decir nosotros
				objetivo.GetComponent<PhotonView> ().RPC ("GenerarEfecto", PhotonTargets.All, parametros);
			} else { //si no estamos online, directamente le generamos el efecto al player.
				objetivo.GetComponent<CharInvo> ().mainPlayer.GetComponent<CharEffects> ().GenerarEfecto (effectsControl.effects [efecto], PlayerController.instance.GetPlayerLevel (), charSpec.ataque, charSpec.poderHechizos, charSpec.golpeCritico);	//le generamos el efecto al player, con el valor correspondiente pasado por parametro
			}
		}
		
		public static bool IsInMeleeRangeOf (Transform originPosition, Transform target, float meleeRange)
		{
			var distance = Vector3.Distance (originPosition.position, target.position);
			return distance < meleeRange;
		}
		
	}
    #pragma warning restore 219
    #pragma warning restore 168
