using UnityEngine;

/// <summary>
/// Root of a character, player or enemy. It points to the model child (mainPlayer) that holds
/// CharSpec, CharEffects, AnimationController and BasicAtack, and to the root's PhotonView.
/// </summary>
public class CharInvo : MonoBehaviour {

	/// <summary>
	/// The model child. Left empty in the inspector, it is the first child holding a CharSpec.
	/// </summary>
	public GameObject mainPlayer;
	[HideInInspector]
	public CharSpec charSpec;
	/// <summary>
	/// True for the local player's own character: a root tagged MainPlayer that is played offline
	/// or whose PhotonView is ours. Only it gets the HUD, camera effects and input.
	/// </summary>
	[HideInInspector]
	public bool playerEsencial;
	/// <summary>
	/// Set on characters summoned by a skill; they attack without waiting for their skills.
	/// </summary>
	public bool invocarEnemigo;
	[HideInInspector]
	public PhotonView m_PhotonView;

	void Awake () {
		m_PhotonView = GetComponent<PhotonView>();
		if (mainPlayer == null) {
			for (int i = 0; i < transform.childCount; i++) {
				if (transform.GetChild(i).GetComponent<CharSpec>() != null) {
					mainPlayer = transform.GetChild(i).gameObject;
					break;
				}
			}
		}
		if (mainPlayer != null) {
			charSpec = mainPlayer.GetComponent<CharSpec>();
		}
		// Set in Awake because CharEffects reads it in its own Start.
		if (gameObject.tag == "MainPlayer") {
			playerEsencial = !GameLogic.connected || m_PhotonView.isMine;
		}
	}

	void Start () {
		// The skills of a character (enemy or player) live on its child HabilidadesMethods
		// (EnemySpells), which takes the references of this root once mainPlayer is known.
		Transform hijoHabilidades = transform.FindChild("HabilidadesMethods");
		if (hijoHabilidades != null) {
			EnemySpells enemySpells = hijoHabilidades.GetComponent<EnemySpells>();
			if (enemySpells != null) {
				enemySpells.LateStart();
			}
		}
	}

	/// <summary>
	/// Touching another character makes it the local player's target and starts the basic attack
	/// (BasicAtack.SelectObjetive: touching the same target again chases it). Ignored while an
	/// in-game window is open.
	/// </summary>
	void OnMouseDown () {
		if (playerEsencial || ConfiguracionGeneral.interfazInGame) {
			return;
		}
		GameObject jugador = GameObject.Find("MainPlayer");
		if (jugador != null) {
			BasicAtack basicAtack = jugador.GetComponent<CharInvo>().mainPlayer.GetComponent<BasicAtack>();
			basicAtack.SelectObjetive(gameObject);
			basicAtack.activado = basicAtack.objetivo != null;
		}
	}
}
