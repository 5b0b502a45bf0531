using UnityEngine;

/// <summary>
/// Enemy spawner, tagged InvocadorEnemigos and disabled in the scene. PresenciaPlayer enables it
/// and calls LateStart when the player first comes near, and keeps mainPlayerARango up to date.
/// It keeps cantidadEnemigos enemies around it while the player is in range, bringing back each
/// one that dies after tiempoReaparicion. Once the player leaves, its enemies are told they are out
/// of range (they go away when idle) and, when none is left, the spawner disables itself until the
/// player comes back.
/// </summary>
public class InvocarEnemigo : MonoBehaviour {

	/// <summary>
	/// The enemy prefab (online it is instantiated by its name).
	/// </summary>
	public GameObject enemigo;
	public int cantidadEnemigos = 3;
	/// <summary>
	/// Enemies appear at a random point this far from the spawner at most, on its height.
	/// </summary>
	public float radioInvocacion = 5;
	public float tiempoReaparicion = 30;

	[HideInInspector]
	public bool mainPlayerARango;

	GameObject[] enemigosInvocados;
	float[] tiempoMuerto;

	public void LateStart () {
		// It is woken by the player's presence, so the player starts in range.
		mainPlayerARango = true;
		enemigosInvocados = new GameObject[cantidadEnemigos];
		tiempoMuerto = new float[cantidadEnemigos];
		// Online only the master client spawns; the enemies reach the others through the network.
		if (GameLogic.connected && !PhotonNetwork.isMasterClient) {
			return;
		}
		for (int i = 0; i < enemigosInvocados.Length; i++) {
			enemigosInvocados[i] = Invocar();
		}
	}

	void Update () {
		if (enemigosInvocados == null) {
			return;
		}
		bool quedanEnemigos = false;
		for (int i = 0; i < enemigosInvocados.Length; i++) {
			if (enemigosInvocados[i] != null) {
				quedanEnemigos = true;
				enemigosInvocados[i].transform.FindChild("AI").GetComponent<AIEnemies>().playerFueraRango = !mainPlayerARango;
			} else if (mainPlayerARango && (!GameLogic.connected || PhotonNetwork.isMasterClient)) {
				// A removed enemy comes back after tiempoReaparicion while the player is near.
				tiempoMuerto[i] += Time.deltaTime;
				if (tiempoMuerto[i] >= tiempoReaparicion) {
					tiempoMuerto[i] = 0;
					enemigosInvocados[i] = Invocar();
				}
			}
		}
		if (!mainPlayerARango && !quedanEnemigos) {
			enemigosInvocados = null;
			enabled = false;
		}
	}

	GameObject Invocar () {
		Vector3 posicion = new Vector3(transform.position.x + Random.Range(-radioInvocacion, radioInvocacion), transform.position.y, transform.position.z + Random.Range(-radioInvocacion, radioInvocacion));
		Quaternion rotacion = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
		if (GameLogic.connected) {
			return PhotonNetwork.Instantiate(enemigo.name, posicion, rotacion, 0);
		}
		return (GameObject)Instantiate(enemigo, posicion, rotacion);
	}
}
