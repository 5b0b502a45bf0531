using UnityEngine;

/// <summary>
/// Caster stats carried by a spawned spell or projectile, so the damage it does is worked out from
/// the values its caster had when it was cast.
/// </summary>
public class SpellOnlineValues : MonoBehaviour {

	[HideInInspector]
	public float ataque;
	[HideInInspector]
	public float poderHechizos;
	[HideInInspector]
	public float golpeCritico;
	/// <summary>
	/// The character that cast it.
	/// </summary>
	[HideInInspector]
	public GameObject objetoInvocador;

	void Start () {
		// Online, the copies on other clients take the values from the instantiation data that
		// BasicAtack.InvocarProyectil and EnemySpells.InvocarHabilidad send: attack at index 2,
		// spell power at 3, critical at 4 and the caster's view ID at 5.
		if (GameLogic.connected) {
			PhotonView vista = GetComponent<PhotonView>();
			if (vista != null && vista.instantiationData != null) {
				object[] datos = vista.instantiationData;
				ataque = (float)datos[2];
				poderHechizos = (float)datos[3];
				golpeCritico = (float)datos[4];
				PhotonView invocador = PhotonView.Find((int)datos[5]);
				if (invocador != null) {
					objetoInvocador = invocador.gameObject;
				}
			}
		}
	}
}
