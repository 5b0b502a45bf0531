using UnityEngine;

/// <summary>
/// Caster stats carried by a spawned spell or projectile: BasicAtack.InvocarProyectil and
/// EnemySpells.InvocarHabilidad write the values the caster had when it was cast.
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
}
