using UnityEngine;

/// <summary>
/// Catalogue of the enemies and what they drop. AIEnemies.RepartirBotin reads enemies[idEnemigo]:
/// coins and experience (scaled by the enemy's level) and the items each with its chance.
/// </summary>
public class EnemiesControl : MonoBehaviour {

	public static EnemiesControl instance;

	public static bool inToStart = false; //Si TRUE el catalogo de enemigos esta listo
	public static bool errorToStart = false;
	public static string globalStatus = string.Empty;

	public Enemies[] enemies;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (instance != this) {
			Destroy(this);
		}
	}

	/// <summary>
	/// The catalogue is checked once the items exist: every loot entry must name an item of
	/// ItemsControl, or the start of the game stops with the error shown by UpdaterBD.
	/// </summary>
	void Start () {
		if (instance != this) {
			return;
		}
		for (int i = 0; i < enemies.Length; i++) {
			for (int j = 0; j < enemies[i].itemsLoot.Length; j++) {
				int idItem = enemies[i].itemsLoot[j].idItem;
				if (idItem < 0 || idItem >= ItemsControl.instance.items.Length) {
					globalStatus = "El enemigo " + i + " (" + enemies[i].name + ") tiene en su loot el item " + idItem + ", que no existe";
					errorToStart = true;
					return;
				}
			}
		}
		inToStart = true;
	}

	[System.Serializable]
	public class Enemies {
		public string name = string.Empty;
		public float coinsLoot;				//Monedas base, se multiplican por el nivel del enemigo
		public float expLoot;				//Experiencia base, se multiplica por el nivel del enemigo
		public ItemsLoot[] itemsLoot = new ItemsLoot[0];

		[System.Serializable]
		public class ItemsLoot {
			public int idItem;				//Indice del item en ItemsControl.instance.items
			public float porcentajeLoot;	//Probabilidad de 0 a 100
		}
	}
}
