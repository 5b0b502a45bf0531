/*
 * Shows a full-screen loading overlay while scenes change. LoadLevel starts a coroutine that picks
 * random text and image indices, turns the overlay on, waits one second, and then loads the scene.
 * After the new scene arrives, IniciarEscena may disconnect from Photon, sets
 * levelLeidoCorrectamente, and then closes the overlay. The static loadingScreen flag blocks a
 * second load until CloseMenu clears it.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour {

	public bool activeMenu = false;

	public Texture2D backgroundImg;
	public Texture2D frontImg;

	public LoadingImagesAtlas.AtlasNames[] loadingScreenImg;
	public Rect loadingScreenRect;

	public GUISkin style;

	public string[] mainText;
	public string[] loadingText;
	public Rect mainTextRect;
	public Rect loadingTextRect;

	int randomMainText  = -1;
	int randomLoadingText = -1;
	int randomScreenImg = -1;

	string ownLevelName = string.Empty;

	public static LoadingScreen instance = null;
	public static bool loadingScreen;
	public static bool levelLeidoCorrectamente = false;
		
	// Use this for initialization
	void Awake () {
		if(instance == null)
			instance = this.gameObject.GetComponent<LoadingScreen>();
		else {
			// The first instance stays the one that the static LoadLevel starts coroutines on.
			Destroy(this.gameObject);
		}
	}

	public static void LoadLevel(string levelName) {
		// A request made while a load is running is ignored and leaves levelLeidoCorrectamente
		// as it is.
		if(!loadingScreen) {
			levelLeidoCorrectamente = false;
			instance.StartCoroutine(instance.LoadLevelCoroutine(levelName));
		}
	}

	public IEnumerator LoadLevelCoroutine(string levelName) {
		if(!loadingScreen) {
			loadingScreen = true;
			ownLevelName = levelName;

			// The indices are picked once per load, so the overlay does not change between frames.
			// Each array needs entries because OnGUI indexes all three.
			randomMainText = (int)CRandom.Range(0, mainText.Length);
			randomLoadingText = (int)CRandom.Range(0, loadingText.Length);
			randomScreenImg = (int)CRandom.Range(0, loadingScreenImg.Length);

			activeMenu = true;
			// The wait lets the overlay draw before Application.LoadLevel runs.
			yield return StartCoroutine(HerramientasSistema.instance.WaitForRealSeconds(1f));
			Application.LoadLevel(ownLevelName);
		} else {
			// This branch runs only when a load is already in progress.
			yield return null;
		}
	}

	void OnGUI() {
		GUI.matrix = ConfiguracionGeneral.matrix;
        GUI.skin = GUIControllerInGame.skinGeneralStatic;
		if(activeMenu) {
			GUI.DrawTexture(new Rect(0, 0, ConfiguracionGeneral.originalWidth, ConfiguracionGeneral.originalHeight), backgroundImg);
			GUI.DrawTexture(loadingScreenRect, LoadingImagesAtlas.instance.GetTexture(loadingScreenImg[randomScreenImg]));
			GUI.DrawTexture(new Rect(0, 0, ConfiguracionGeneral.originalWidth, ConfiguracionGeneral.originalHeight), frontImg);
			GUI.Label(mainTextRect, mainText[randomMainText], "LoadingMainText");
			GUI.Label(loadingTextRect, loadingText[randomLoadingText], "LoadingLoadText");
		}
	}

	void OnLevelWasLoaded() {	
		StartCoroutine(IniciarEscena());
	}

	IEnumerator IniciarEscena() {
		// Outside online scenes, the Photon room is left and the connection is dropped.
		if(PhotonNetwork.connected && !Application.loadedLevelName.Contains("PVP") && !Application.loadedLevelName.Contains("PVE") && !Application.loadedLevelName.Contains("ONLINE")) {
			PhotonNetwork.LeaveRoom();
		    PhotonNetwork.Disconnect();
		}

		yield return StartCoroutine(HerramientasSistema.instance.WaitForRealSeconds(1f));
		
		// The flag is set one second after the load, and the overlay stays up for another 0.2
		// seconds.
		levelLeidoCorrectamente = true;
		yield return StartCoroutine(HerramientasSistema.instance.WaitForRealSeconds(0.2f));

		CloseMenu();
	}

	public void CloseMenu() {
		activeMenu = false;
		// Clearing this flag lets LoadLevel accept the next request.
		loadingScreen = false;
	}
}
