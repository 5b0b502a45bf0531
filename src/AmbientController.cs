/*
 * Blends the scene's fog, ambient light, skybox and a directional light toward a chosen preset,
 * and switches the sound playlist when the preset changes. CambiarAmbiente finds a preset by name
 * and passes its index to EjecutarCambioAmbiente, which sets the target that Update eases toward
 * every frame.
 */
using UnityEngine;

public class AmbientController : MonoBehaviour {

    public static AmbientController instance;
	public Ambientes[] ambientes;
	public Ambientes ambienteObjetivo;
	public Light directionalLight;

	int lastAmbient = -1;
	public float timeToChange = 3f;

    void Awake () {
        if (instance == null) {
            instance = GetComponent<AmbientController>();
        } else {
            Destroy(gameObject);
        }
    }

	void Update () {
		// Each frame closes 1% of the remaining gap, so the blend is gradual and depends on frame
		// rate: fog going from black to white reaches 0.01 after one frame and about 0.63 after
		// 100.
		RenderSettings.fogColor = Color.Lerp (RenderSettings.fogColor, ambienteObjetivo.fogColor, .01f);
		RenderSettings.ambientLight = Color.Lerp (RenderSettings.ambientLight, ambienteObjetivo.ambientColor, .01f);
		RenderSettings.skybox = ambienteObjetivo.skybox;
		directionalLight.intensity = Mathf.Lerp (directionalLight.intensity, ambienteObjetivo.directionalLight_Intensity, .01f);
		directionalLight.color = Color.Lerp (directionalLight.color, ambienteObjetivo.directionalLight_Color, .01f);
	}

	//Recibe el nombre del ambiente y cambia a ese ambiente
	public void CambiarAmbiente (string ambientName) {
		for (int i = 0; i < ambientes.Length; i ++) {
			// The entry that is already active is skipped, so repeating a request does not restart
			// its playlist.
			if (ambientes[i].name == ambientName && lastAmbient != i) {
				EjecutarCambioAmbiente (i);
				break;
			}
		}
	}

	public void EjecutarCambioAmbiente (int id) {
		ambienteObjetivo = ambientes[id];
		lastAmbient = id;
		SceneSoundControl.instance.ChangeListaReproduccion (ambienteObjetivo.listaReproduccion);
	}

	[System.Serializable]
	public class Ambientes {
		public string name;
		public Color fogColor;
		public Color ambientColor;
		public Material skybox;
		public float directionalLight_Intensity;
		public Color directionalLight_Color;
		public SceneSoundControl.ListasNames listaReproduccion = SceneSoundControl.ListasNames.listaCiudad;
	}
}
