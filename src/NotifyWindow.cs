using UnityEngine;

/// <summary>
/// Modal notice of the in-game interface: a confirmation (accept/cancel), a plain message (OK) or
/// the lost-connection notice. The buttons call the accept or cancel method by name on the target
/// object, with the given parameter. It sits on the GUIController object, beside the windows that
/// use it, and draws itself from its own OnGUI; while activeMenu is true those windows stay hidden.
/// </summary>
public class NotifyWindow : MonoBehaviour {

	public enum WindowType {
		confirmAlert,
		readAlert,
		lostConnection
	}

	[HideInInspector]
	public bool activeMenu = false;

	public GUISkin style;

	[HideInInspector]
	public Rect rectaBakcground = new Rect(390f, 210f, 500f, 300f);
	[HideInInspector]
	public Rect rectaTitle = new Rect(410f, 220f, 300f, 60f);
	[HideInInspector]
	public Rect rectaTexto = new Rect(420f, 290f, 440f, 130f);
	[HideInInspector]
	public Rect rectaBotonAceptar = new Rect(450f, 435f, 160f, 50f);
	[HideInInspector]
	public Rect rectaBotonCancelar = new Rect(670f, 435f, 160f, 50f);
	[HideInInspector]
	public Rect rectaBotonUnico = new Rect(560f, 435f, 160f, 50f);

	// Marca del texto que se sustituye por los segundos que quedan de la cuenta atrás.
	const string etiquetaContador = "</contador>";

	//========= NOTIFICACION ACTUAL
	string texto = string.Empty;
	GameObject objetivo;
	string metodoAceptar;
	string metodoCancelar;
	WindowType tipoVentana;
	object parametro;
	object parametro2;

	//========= CUENTA ATRAS
	bool cuentaAtrasPendiente = false;
	bool conCuentaAtras = false;
	float finCuentaAtras = 0f;

	void Start() {
		// Sin skin propio se usa el del GUIController que está en el mismo objeto.
		if(style == null) {
			GUIController guiController = GetComponent<GUIController>();
			if(guiController != null) {
				style = guiController.style;
			}
		}
	}

	/// <summary>
	/// Shows a notice. On accept, methodAccept is called on target with parameter (without an
	/// argument when parameter is null); on cancel, methodCancel with parameter2. A null target or
	/// method only closes the notice. A notice already showing is replaced.
	/// </summary>
	public void GenerarNotificacion(string text, GameObject target, string methodAccept, string methodCancel, WindowType windowType, object parameter = null, object parameter2 = null) {
		texto = text;
		objetivo = target;
		metodoAceptar = methodAccept;
		metodoCancelar = methodCancel;
		tipoVentana = windowType;
		parametro = parameter;
		parametro2 = parameter2;

		// The countdown set just before with SetCountDown only applies to a text that shows it.
		conCuentaAtras = cuentaAtrasPendiente && texto.Contains(etiquetaContador);
		cuentaAtrasPendiente = false;

		activeMenu = true;
		SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Appear (stereo)"), 1f);
	}

	/// <summary>
	/// Arms a countdown of the given seconds (real time) for the next notice, which must be
	/// generated right after. Its text shows the seconds left in place of "&lt;/contador&gt;", and
	/// when they run out the notice is accepted.
	/// </summary>
	public void SetCountDown(float seconds) {
		finCuentaAtras = Time.realtimeSinceStartup + seconds;
		cuentaAtrasPendiente = true;
	}

	void Update() {
		// Al llegar a cero se acepta, como anuncia el texto ("will start in", "Disconnecting in").
		if(activeMenu && conCuentaAtras && Time.realtimeSinceStartup >= finCuentaAtras) {
			Aceptar();
		}
	}

	void OnGUI() {
		if(activeMenu) {
			useGUILayout = false;
			GUI.matrix = ConfiguracionGeneral.matrix;
			if(style != null) {
				GUI.skin = style;
			}

			GUI.DrawTexture(rectaBakcground, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.windowFrame));
			GUI.DrawTexture(rectaTitle, MainGUIAtlas.instance.GetTexture(MainGUIAtlas.AtlasNames.titleAlert));
			GUI.Label(rectaTexto, TextoMostrado(), "EstadoLoading");

			if(tipoVentana == WindowType.confirmAlert) {
				if(Boton(rectaBotonAceptar, "ACCEPT", MainGUIAtlas.AtlasNames.buttonAction_1)) {
					Aceptar();
				} else if(Boton(rectaBotonCancelar, "CANCEL", MainGUIAtlas.AtlasNames.buttonAction_0)) {
					Cancelar();
				}
			} else if(tipoVentana == WindowType.readAlert) {
				if(Boton(rectaBotonUnico, "OK", MainGUIAtlas.AtlasNames.buttonAction_1)) {
					Aceptar();
				}
			} else if(tipoVentana == WindowType.lostConnection) {
				if(Boton(rectaBotonUnico, "DISCONNECT", MainGUIAtlas.AtlasNames.buttonAction_0)) {
					Aceptar();
				}
			}
		}
	}

	//el texto con los segundos que quedan en lugar de la etiqueta del contador...
	string TextoMostrado() {
		if(conCuentaAtras) {
			int segundos = Mathf.Max(0, Mathf.CeilToInt(finCuentaAtras - Time.realtimeSinceStartup));
			return texto.Replace(etiquetaContador, "" + segundos);
		}
		return texto;
	}

	bool Boton(Rect recta, string nombre, MainGUIAtlas.AtlasNames textura) {
		GUI.DrawTexture(recta, MainGUIAtlas.instance.GetTexture(textura));
		GUI.Label(recta, nombre, "ButtonShop");
		return GUI.Button(recta, string.Empty, ConfiguracionGeneral.instance.estiloEnBlanco);
	}

	void Aceptar() {
		LlamarMetodo(metodoAceptar, parametro);
	}

	void Cancelar() {
		LlamarMetodo(metodoCancelar, parametro2);
	}

	/// <summary>
	/// Closes the notice first, so a callback may open a new one, then sends the method by name to
	/// the target.
	/// </summary>
	void LlamarMetodo(string metodo, object valor) {
		GameObject objetivoLlamada = objetivo;
		CerrarNotificacion();

		if(objetivoLlamada != null && !string.IsNullOrEmpty(metodo)) {
			if(valor != null) {
				objetivoLlamada.SendMessage(metodo, valor);
			} else {
				objetivoLlamada.SendMessage(metodo);
			}
		}
	}

	void CerrarNotificacion() {
		SoundManager.PlaySFX(SoundManager.Load("UI Animate Hi-Pitch Disappear (stereo)"), 1f);
		activeMenu = false;
		conCuentaAtras = false;
		objetivo = null;
	}
}
