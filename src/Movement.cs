using UnityEngine;

/// <summary>
/// Walks the character root on the ground plane at the CharSpec's velocidadMovimiento. The goal is
/// the current objective if there is one, else the current checkpoint, else the point
/// transformMovement. Nothing moves while movement is off, the character is stunned
/// (pararMovimiento) or dead.
/// </summary>
public class Movement : MonoBehaviour {

	/// <summary>
	/// The walk order: on while the character should head for its goal.
	/// </summary>
	[HideInInspector]
	public bool movement = true;
	/// <summary>
	/// A marker to walk to; it is destroyed once reached.
	/// </summary>
	[HideInInspector]
	public GameObject currentCheckPoint;
	/// <summary>
	/// The point to walk to when there is no objective and no checkpoint.
	/// </summary>
	[HideInInspector]
	public Vector3 transformMovement;
	/// <summary>
	/// Distance at which a goal counts as reached.
	/// </summary>
	public float distanciaLlegada = 0.1f;

	CharInvo charInvo;
	CharSpec charSpec;
	AnimationController animaciones;
	GameObject currentObjetivo;
	bool llegarHastaObjetivo;
	/// <summary>
	/// The point last reached. A point already reached is not walked to again, so a character
	/// put somewhere else stays there until it gets a new order.
	/// </summary>
	Vector3 puntoAlcanzado;
	bool enPuntoAlcanzado;

	void Start () {
		charInvo = GetComponent<CharInvo>();
		// Until someone gives another point, the resting place is where the character stands.
		transformMovement = transform.position;
	}

	void Update () {
		if (charSpec == null) {
			if (charInvo.mainPlayer == null) {
				return;
			}
			charSpec = charInvo.mainPlayer.GetComponent<CharSpec>();
			animaciones = charInvo.mainPlayer.GetComponent<AnimationController>();
		}
		// Online, only the owner moves its character; other copies follow the network.
		if (GameLogic.connected && !charInvo.m_PhotonView.isMine) {
			return;
		}
		if (!movement || charSpec.pararMovimiento || charSpec.playerMuerto) {
			return;
		}

		Vector3 destino;
		if (currentObjetivo != null) {
			destino = currentObjetivo.transform.position;
		} else if (currentCheckPoint != null) {
			destino = currentCheckPoint.transform.position;
		} else if (!enPuntoAlcanzado || transformMovement != puntoAlcanzado) {
			destino = transformMovement;
		} else {
			return;
		}
		// The goal's height is replaced with our own, so the character never tilts or climbs.
		destino = new Vector3(destino.x, transform.position.y, destino.z);

		float distancia = Vector3.Distance(transform.position, destino);
		float paso = charSpec.velocidadMovimiento * Time.deltaTime;
		if (distancia > distanciaLlegada) {
			// Walking to a point or checkpoint shows the walk; an objective is chased by
			// BasicAtack, which sets its own animation.
			if (currentObjetivo == null) {
				CambiarAnimacion(AnimationController.Estados.walk);
			}
			transform.LookAt(destino);
			if (distancia > paso) {
				transform.position = transform.position + (destino - transform.position).normalized * paso;
			} else {
				transform.position = destino;
			}
			distancia = Vector3.Distance(transform.position, destino);
		}

		if (distancia <= distanciaLlegada) {
			if (currentObjetivo != null) {
				// An objective given with llegarHastaObjetivo is dropped on arrival; otherwise it
				// is followed until StopMovement, as the attacker does once in its range.
				if (llegarHastaObjetivo) {
					currentObjetivo = null;
					transformMovement = transform.position;
				}
			} else {
				if (currentCheckPoint != null) {
					transformMovement = transform.position;
					Destroy(currentCheckPoint);
					currentCheckPoint = null;
				}
				enPuntoAlcanzado = true;
				puntoAlcanzado = transformMovement;
				// Loop clips never end by themselves, so arriving puts the character back to
				// stand (enemies wait for stand before wandering again or leaving).
				CambiarAnimacion(AnimationController.Estados.stand);
			}
		}
	}

	/// <summary>
	/// Swaps between stand, walk and enBatalla only; attacks, skills and death are left alone.
	/// </summary>
	void CambiarAnimacion (AnimationController.Estados estado) {
		if (animaciones == null) {
			return;
		}
		AnimationController.Estados actual = animaciones.ReadState();
		if (actual != estado && (actual == AnimationController.Estados.stand || actual == AnimationController.Estados.walk || actual == AnimationController.Estados.enBatalla)) {
			animaciones.ChangeState(estado);
		}
	}

	public GameObject GetCurrentObjetivo () {
		return currentObjetivo;
	}

	/// <summary>
	/// Heads for the objective (on with an objective, off with null). llegarHastaObjetivo drops the
	/// objective once reached instead of following it.
	/// </summary>
	public void SetCurrentObjetivo (GameObject objetivo, bool llegarHastaObjetivo) {
		currentObjetivo = objetivo;
		this.llegarHastaObjetivo = llegarHastaObjetivo;
		movement = objetivo != null;
		enPuntoAlcanzado = false;
	}

	/// <summary>
	/// Stops where the character stands and forgets the objective. The checkpoint is kept.
	/// </summary>
	public void StopMovement () {
		movement = false;
		currentObjetivo = null;
		transformMovement = transform.position;
		enPuntoAlcanzado = false;
	}
}
