using UnityEngine;
using SWS;

/// <summary>
/// An NPC the player can talk to. Touching it opens a small conversation window with its text and
/// one button for its shop and one for each of its missions; the shop or mission window then gets
/// this object and answers ControllerCloseMenu when it closes. A roaming NPC (navMove) stops
/// walking while the conversation lasts, and its route can be stopped and resumed by Options.
/// </summary>
public class NPCController : MonoBehaviour {

	//========= CONVERSACION
	public string nombreNPC = "NPC";
	public string textoConversacion = string.Empty;
	public int[] itemsTienda = new int[0];      //idUnico de los items que vende
	public int[] misionesNPC = new int[0];      //índices en MissionsControl.instance.missions

	[HideInInspector]
	public bool activeMenu = false;

	[HideInInspector]
	public Rect rectaBakcground = new Rect(390f, 150f, 500f, 470f);
	[HideInInspector]
	public Rect rectaNombre = new Rect(410f, 160f, 400f, 50f);
	[HideInInspector]
	public Rect rectaTexto = new Rect(410f, 220f, 460f, 140f);
	[HideInInspector]
	public Rect rectaBoton = new Rect(530f, 375f, 220f, 45f);
	[HideInInspector]
	public float separacionBotones = 55f;
	[HideInInspector]
	public Rect rectaCerrar = new Rect(810f, 155f, 70f, 70f);

	bool enConversacion = false;       //desde que se toca hasta que se cierra su ventana o la tienda/misiones
	bool esperandoVentana = false;     //la tienda o las misiones están abiertas por este NPC

	//========= RUTA
	bool rutaActiva = true;

	/// <summary>
	/// Touching the NPC opens its conversation, unless another in-game window is open.
	/// </summary>
	void OnMouseDown() {
		if(!ConfiguracionGeneral.interfazInGame && !enConversacion) {
			SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
			GUIController.npcConversarController = this;
			activeMenu = true;
			enConversacion = true;
			esperandoVentana = false;
			ConfiguracionGeneral.interfazInGame = true;
			PausarMovimiento();
		}
	}

	public void MyOnGUI() {
		if(activeMenu) {
			GUI.DrawTexture(rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.windowFrame));
			GUI.Label(rectaNombre, nombreNPC, "BigNameMission");
			GUI.Box(rectaTexto, textoConversacion);

			int boton = 0;
			if(itemsTienda.Length > 0) {
				if(BotonConversacion(boton, "SHOP")) {
					AbrirVentana();
					GUIController.menuShop.AsignarItemsShop(itemsTienda, gameObject);
					return;
				}
				boton++;
			}
			for(int i = 0; i < misionesNPC.Length; i++) {
				if(BotonConversacion(boton, MissionsControl.instance.missions[misionesNPC[i]].shortMissionTitle)) {
					AbrirVentana();
					GUIController.missions.AssignMissionFrame(misionesNPC[i], gameObject);
					return;
				}
				boton++;
			}

			//cerrar la conversacion...
			if(GUI.Button(rectaCerrar, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco) || Input.GetKeyDown(KeyCode.Escape)) {
				CloseMenu();
			}
		} else if(enConversacion && !esperandoVentana) {
			// The window was closed from outside (GUIController.CerrarTodosLosMenus).
			TerminarConversacion();
		}
	}

	//botones de la conversacion, uno debajo de otro...
	bool BotonConversacion(int posicion, string nombre) {
		Rect recta = new Rect(rectaBoton.x, rectaBoton.y + separacionBotones * posicion, rectaBoton.width, rectaBoton.height);
		GUI.DrawTexture(recta, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.buttonAction_0));
		GUI.Label(recta, nombre, "ButtonShop");
		return GUI.Button(recta, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco);
	}

	/// <summary>
	/// Hides the conversation and frees the shared flag, so the shop or missions window can open;
	/// the NPC keeps waiting until that window answers ControllerCloseMenu.
	/// </summary>
	void AbrirVentana() {
		activeMenu = false;
		esperandoVentana = true;
		ConfiguracionGeneral.interfazInGame = false;
	}

	public void CloseMenu() {
		SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
		activeMenu = false;
		ConfiguracionGeneral.interfazInGame = false;
		TerminarConversacion();
	}

	/// <summary>
	/// Sent by name by the shop and missions windows when they close (to the NPC that opened them,
	/// or the last one that did). It ends the conversation if this NPC is still in one.
	/// </summary>
	public void ControllerCloseMenu() {
		if(enConversacion && !activeMenu) {
			TerminarConversacion();
		}
	}

	void TerminarConversacion() {
		enConversacion = false;
		esperandoVentana = false;
		if(GUIController.npcConversarController == this) {
			GUIController.npcConversarController = null;
		}
		if(rutaActiva) {
			ReanudarMovimiento();
		}
	}

	//===========================================================
	//RUTA DE LOS NPCs QUE CAMINAN
	//===========================================================
	/// <summary>
	/// Stops the NPC's route (Options, on quality levels 0 and 1).
	/// </summary>
	public void PararRuta() {
		rutaActiva = false;
		PausarMovimiento();
	}

	/// <summary>
	/// Lets the NPC walk its route again (Options, which restarts the navMove itself). During a
	/// conversation the NPC keeps still until it ends.
	/// </summary>
	public void RenaudarRuta() {
		rutaActiva = true;
		if(enConversacion) {
			PausarMovimiento();
		}
	}

	void PausarMovimiento() {
		navMove movimiento = GetComponent<navMove>();
		if(movimiento != null) {
			movimiento.enabled = false;
		}
		NavMeshAgent agente = GetComponent<NavMeshAgent>();
		if(agente != null) {
			agente.enabled = false;
		}
	}

	void ReanudarMovimiento() {
		navMove movimiento = GetComponent<navMove>();
		if(movimiento != null && !movimiento.enabled) {
			NavMeshAgent agente = GetComponent<NavMeshAgent>();
			if(agente != null) {
				agente.enabled = true;
			}
			movimiento.enabled = true;
			movimiento.StartMove();
		}
	}
}
