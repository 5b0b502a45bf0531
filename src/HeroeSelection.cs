using UnityEngine;

/// <summary>
/// The hero choice shown during the start when UpdaterBD asks for it: the roster on the left, the
/// hero's model in the middle with its descriptions, and SELECT (or BUY for a locked hero) below.
/// The choice is saved and the start goes on with UpdaterBD.ActualizadorDeDatosBD.
/// </summary>
public class HeroeSelection : MonoBehaviour {

	/// <summary>
	/// The selection of the current login scene: a later instance replaces the earlier one.
	/// </summary>
	public static HeroeSelection instance;

	public Texture2D backgroundImage;
	public GUISkin skin;

	[HideInInspector] public bool activeMenu = false;
	int heroeEnVista = 0;
	int modeloEnVista = 0;

	//Maquetacion sobre la pantalla de referencia de 1280x720
	Rect rectaTitulo = new Rect(0f, 30f, 1280f, 50f);
	Rect rectaHeroCoins = new Rect(980f, 30f, 260f, 50f);
	Rect rectaListaHeroes = new Rect(60f, 120f, 240f, 50f);		//La primera fila, las demas van debajo
	float separacionLista = 60f;
	Rect rectaImagen = new Rect(340f, 110f, 420f, 420f);
	Rect rectaNombre = new Rect(410f, 545f, 280f, 50f);
	Rect rectaAnterior = new Rect(340f, 545f, 60f, 50f);
	Rect rectaSiguiente = new Rect(700f, 545f, 60f, 50f);
	Rect rectaDescripcion = new Rect(800f, 110f, 420f, 190f);
	Rect rectaDescripcionModelo = new Rect(800f, 310f, 420f, 220f);
	Rect rectaPrecio = new Rect(800f, 545f, 420f, 40f);
	Rect rectaBoton = new Rect(900f, 600f, 260f, 60f);

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Opens the menu. Returns false when it was already open.
	/// </summary>
	public bool ActiveMenu () {
		if (activeMenu) {
			return false;
		}
		activeMenu = true;
		return true;
	}

	/// <summary>
	/// Starts the view again from the account's data: on the hero and model played, or on the
	/// first owned hero when there is no valid choice.
	/// </summary>
	public void LateStart () {
		heroeEnVista = 0;
		modeloEnVista = 0;
		if (Heroes.instance.heroeSeleccionado >= 0) {
			heroeEnVista = Heroes.instance.heroeSeleccionado;
			modeloEnVista = Heroes.instance.heroeModeloSeleccionado;
		} else {
			for (int i = Heroes.instance.heroes.Length - 1; i >= 0; i--) {
				if (Heroes.instance.heroes[i].HeroeComprado()) {
					heroeEnVista = i;
				}
			}
		}
	}

	void OnGUI () {
		if (!activeMenu) {
			return;
		}
		GUI.matrix = ConfiguracionGeneral.matrix;
		if (skin != null) {
			GUI.skin = skin;
		}
		GUI.DrawTexture(new Rect(0f, 0f, ConfiguracionGeneral.originalWidth, ConfiguracionGeneral.originalHeight), backgroundImage);
		GUI.Label(rectaTitulo, "Choose your Hero");
		GUI.Label(rectaHeroCoins, "Hero Coins: " + PlayerController.instance.GetPlayerHeroCoins());

		Heroes.Heroe[] heroes = Heroes.instance.heroes;
		for (int i = 0; i < heroes.Length; i++) {
			string texto = heroes[i].name;
			if (!heroes[i].HeroeComprado()) {
				texto += " (locked)";
			}
			if (GUI.Button(HerramientasSistema.SumarRectas(rectaListaHeroes, new Rect(0f, separacionLista * i, 0f, 0f)), texto)) {
				heroeEnVista = i;
				modeloEnVista = 0;
			}
		}

		Heroes.Heroe heroe = heroes[heroeEnVista];
		Heroes.Heroe.HeroesModelos modelo = heroe.heroesModelos[modeloEnVista];
		GUI.DrawTexture(rectaImagen, AdvancedGUIAtlas.instance.GetTexture(modelo.bigImage));
		GUI.Label(rectaNombre, heroe.name + modelo.subName);
		GUI.Box(rectaDescripcion, heroe.description);
		GUI.Box(rectaDescripcionModelo, modelo.longDescription);

		// The arrows go through the owned models only; skins are bought in the hero shop.
		if (GUI.Button(rectaAnterior, "<")) {
			modeloEnVista = SiguienteModeloComprado(heroe, -1);
		}
		if (GUI.Button(rectaSiguiente, ">")) {
			modeloEnVista = SiguienteModeloComprado(heroe, 1);
		}

		if (modelo.modeloComprado) {
			if (GUI.Button(rectaBoton, "SELECT")) {
				Elegir();
			}
		} else {
			// A locked hero shows its basic model and can be bought with hero coins.
			GUI.Label(rectaPrecio, "Price: " + modelo.costeHeroeCoins + " Hero Coins");
			GUI.enabled = PlayerController.instance.GetPlayerHeroCoins() >= modelo.costeHeroeCoins;
			if (GUI.Button(rectaBoton, "BUY")) {
				heroe.ComprarHeroe(true);
				heroe.ActualizarServidor();
				Heroes.instance.ConfigurarEstadoHeroes();
			}
			GUI.enabled = true;
		}
	}

	/// <summary>
	/// The next owned model in the given direction, going round; the current one when no other
	/// is owned.
	/// </summary>
	int SiguienteModeloComprado (Heroes.Heroe heroe, int direccion) {
		int total = heroe.heroesModelos.Length;
		for (int paso = 1; paso < total; paso++) {
			int j = ((modeloEnVista + direccion * paso) % total + total) % total;
			if (heroe.heroesModelos[j].modeloComprado) {
				return j;
			}
		}
		return modeloEnVista;
	}

	/// <summary>
	/// Saves the hero and model in view as the ones played, closes the menu and lets UpdaterBD go
	/// on loading the account's data. The coroutine runs on UpdaterBD, which outlives this menu.
	/// </summary>
	void Elegir () {
		Heroes.instance.SeleccionarHeroe(heroeEnVista, modeloEnVista);
		activeMenu = false;
		UpdaterBD.instance.StartCoroutine(UpdaterBD.instance.ActualizadorDeDatosBD());
	}
}
