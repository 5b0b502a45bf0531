/*
 * Awake finds the panel components on this object and on its children with fixed names, and stores
 * them in static fields so other code can reach any panel through this class. Each GUI pass, OnGUI
 * applies the shared scaling matrix and skin, then has every panel draw itself in a fixed order,
 * so later panels appear over earlier ones. CerrarTodosLosMenus closes all of them. The NPC
 * controller is not set in this class, so it may be null and is checked before each use.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {

	public static GUIController instance;

	public static MainInterface mainInterface;
	public static Options options;
	public static MoreMenu moreMenu;
	public static Missions missions;
	public static Shop menuShop;
	public static PlayerWindow playerWindow;
	public static ArenaWindow arenaWindow;
	public static DungeonWindow dungeonWindow;
	public static MiniMapaWindow miniMapaWindow;
	public static NPCController npcConversarController;
	public static Soomla.Store.Example.SpecialShop heroShop;

	public GUISkin style;

	// Use this for initialization
	void Awake () {
		instance = this.GetComponent<GUIController>();
		mainInterface = this.gameObject.GetComponent<MainInterface>();
		// Each named child must exist, because FindChild returns null for a missing name and the
		// GetComponent call on it would then throw.
		options = this.gameObject.transform.FindChild("MenuOpciones").GetComponent<Options>();
		moreMenu = this.gameObject.transform.FindChild("MenuMore").GetComponent<MoreMenu>();
		missions = this.gameObject.transform.FindChild("MenuMissions").GetComponent<Missions>();
		menuShop = this.gameObject.transform.FindChild("MenuShop").GetComponent<Shop>();
		playerWindow = this.gameObject.transform.FindChild("PlayerWindow").GetComponent<PlayerWindow>();
		arenaWindow = this.gameObject.transform.FindChild("MenuArena").GetComponent<ArenaWindow>();
		dungeonWindow = this.gameObject.transform.FindChild("MenuDungeon").GetComponent<DungeonWindow>();
		miniMapaWindow = this.gameObject.transform.FindChild("MiniMapaWindow").GetComponent<MiniMapaWindow>();
		heroShop = this.gameObject.transform.FindChild("MenuSpecialShop").GetComponent<Soomla.Store.Example.SpecialShop>();
	}

	void OnGUI() {
		// With layout off, Unity skips the Layout event, so the panels may only use fixed-rect GUI
		// calls, not GUILayout.
		useGUILayout = false;
		GUI.matrix = ConfiguracionGeneral.matrix;
		GUI.skin = style;

		mainInterface.MyOnGUI();
		options.MyOnGUI();
		moreMenu.MyOnGUI();
		missions.MyOnGUI();
		menuShop.MyOnGUI();
		playerWindow.MyOnGUI();
		arenaWindow.MyOnGUI();
		heroShop.MyOnGUI();
		dungeonWindow.MyOnGUI();
		miniMapaWindow.MyOnGUI();

		// This is drawn last, so the NPC dialogue sits above every other panel.
		if(npcConversarController != null) npcConversarController.MyOnGUI();
	}

	public void CerrarTodosLosMenus() {
		options.CloseMenu();
		moreMenu.CloseMenu();
		missions.CloseMenu();
		menuShop.CloseMenu();
		playerWindow.CloseMenu();
		arenaWindow.CloseMenu();
		heroShop.CloseMenu();
		dungeonWindow.CloseMenu();
		miniMapaWindow.CloseMenu(); 

		// The NPC controller is closed by clearing its flag directly instead of calling CloseMenu.
		if(npcConversarController != null) npcConversarController.activeMenu = false;
	}
}
