using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Server access layer: posts the game's calls to the server and hands each reply text, by name,
/// to the method the caller asks for. Holds the separators of the reply format, the account's
/// unique id and the offline flags.
/// </summary>
public class ControlBD : MonoBehaviour {

	public static ControlBD instance;

	//Separadores de las respuestas del servidor: "codigo|#id#|valor"
	public char separadorNormal = '|'; //Separa el codigo de estado, el id y el valor
	public char sepV = '~'; //Separa los registros cuando se lee la tabla completa
	public char sepD = '*'; //Separa los subcampos de un valor (cantidad*equipado)

	public bool offlineMode = false; //Sin login: no se consulta el servidor
	public bool betaOffline = false; //Beta tester jugando en modo offline
	public string idUnico = string.Empty; //Id de la cuenta, lo devuelve el login

	/// <summary>
	/// Seconds between retries while the server does not answer.
	/// </summary>
	public float esperaReintento = 5f;

	/// <summary>
	/// Base address of the server, from the SERVIDOR_URL setting.
	/// </summary>
	public static string urlServidor = string.Empty;

	void Awake () {
		// Only the first instance stays and it lives through scene loads, as every scene talks to
		// the server through it.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			UpdateUrlServer();
		} else if (instance != this) {
			Destroy(this);
		}
	}

	/// <summary>
	/// Reads the server address again from the setting (environment variable SERVIDOR_URL).
	/// Called when the server gives a reply nobody understands.
	/// </summary>
	public static void UpdateUrlServer () {
		urlServidor = Environment.GetEnvironmentVariable("SERVIDOR_URL");
	}

	/// <summary>
	/// The calls sit beside the login page, e.g. "modifyTableData.php" in the folder of
	/// UrlControl.loginUser.
	/// </summary>
	static string UrlArchivo (string archivo) {
		string login = UrlControl.loginUser;
		return urlServidor + login.Substring(0, login.LastIndexOf('/') + 1) + archivo;
	}

	public void Consola (string texto) {
		Debug.Log("ControlBD: " + texto);
	}

	/// <summary>
	/// Reads or writes one row of a table of the account. valor "-1" reads the row, "-2" reads
	/// the whole table (id is ignored), any other value is written. The reply text is sent to
	/// metodoRespuesta on receptor. In offline mode nothing is asked and nothing is sent.
	/// </summary>
	public IEnumerator ModifyBDTableData (GameObject receptor, string metodoRespuesta, string tabla, string id, string valor) {
		if (offlineMode) {
			yield break;
		}
		WWWForm formulario = new WWWForm();
		formulario.AddField("idUnico", idUnico);
		formulario.AddField("tabla", tabla);
		formulario.AddField("id", id);
		formulario.AddField("valor", valor);
		yield return StartCoroutine(Peticion("modifyTableData.php", formulario, receptor, metodoRespuesta));
	}

	/// <summary>
	/// Checks user and password. The reply goes to metodoRespuesta on receptor: "0|#idUnico#|email"
	/// when right (idUnico is kept here too), "3|..." when wrong, and an empty text when the server
	/// cannot be reached (InternetConexion.thereIsConnection is then false).
	/// </summary>
	public IEnumerator Login (GameObject receptor, string metodoRespuesta, string usuario, string password) {
		WWWForm formulario = new WWWForm();
		formulario.AddField("usuario", usuario);
		formulario.AddField("password", password);
		WWW www = new WWW(urlServidor + UrlControl.loginUser, formulario);
		yield return www;
		string texto = string.Empty;
		if (string.IsNullOrEmpty(www.error)) {
			InternetConexion.thereIsConnection = true;
			texto = www.text;
			string[] partes = texto.Split(separadorNormal);
			if (partes[0] == "0" && partes.Length > 1) {
				idUnico = partes[1].Replace("#", string.Empty);
			}
		} else {
			InternetConexion.thereIsConnection = false;
			Consola("No se ha podido conectar con el servidor: " + www.error);
		}
		if (receptor != null) {
			receptor.SendMessage(metodoRespuesta, texto);
		}
	}

	public void NewRegistryField (string fecha, string titulo, string descripcion, string idUnico, string email) {
		NewRegistryField(fecha, titulo, descripcion, idUnico, email, string.Empty);
	}

	/// <summary>
	/// Keeps a record (purchases, payment problems) in the server's registry. Nobody waits for it.
	/// </summary>
	public void NewRegistryField (string fecha, string titulo, string descripcion, string idUnico, string email, string extra) {
		WWWForm formulario = new WWWForm();
		formulario.AddField("fecha", fecha);
		formulario.AddField("titulo", titulo);
		formulario.AddField("descripcion", descripcion);
		formulario.AddField("idUnico", idUnico);
		formulario.AddField("email", email);
		formulario.AddField("extra", extra);
		StartCoroutine(Peticion("newRegistry.php", formulario, null, null));
	}

	/// <summary>
	/// Asks the server whether the PayPal payment of the hero coins package was made. The answer
	/// goes to the hero shop's PaypalPaymentSearch ("TRUE>package" when paid).
	/// </summary>
	public void RequestPaymentPaypal (int payment) {
		WWWForm formulario = new WWWForm();
		formulario.AddField("idUnico", idUnico);
		formulario.AddField("payment", payment);
		StartCoroutine(Enviar("paypalPayment.php", formulario, GUIController.heroShop.gameObject, "PaypalPaymentSearch", false));
	}

	/// <summary>
	/// Posts the form to one of the server's pages (e.g. "serverDate.php") and sends the reply text
	/// to metodoRespuesta on receptor (if any). While the server cannot be reached the connection
	/// flag is down and the call is repeated every esperaReintento seconds until it answers. In
	/// offline mode nothing is asked.
	/// </summary>
	public IEnumerator Peticion (string archivo, WWWForm formulario, GameObject receptor, string metodoRespuesta) {
		yield return StartCoroutine(Enviar(archivo, formulario, receptor, metodoRespuesta, true));
	}

	IEnumerator Enviar (string archivo, WWWForm formulario, GameObject receptor, string metodoRespuesta, bool reintentar) {
		// Offline play asks the server nothing, and its absence is no lost connection.
		while (!offlineMode) {
			WWW www = new WWW(UrlArchivo(archivo), formulario);
			yield return www;
			if (string.IsNullOrEmpty(www.error)) {
				InternetConexion.thereIsConnection = true;
				if (receptor != null && metodoRespuesta != null) {
					receptor.SendMessage(metodoRespuesta, www.text);
				}
				yield break;
			}
			InternetConexion.thereIsConnection = false;
			Consola("No se ha podido conectar con el servidor (" + archivo + "): " + www.error);
			if (!reintentar) {
				yield break;
			}
			yield return new WaitForSeconds(esperaReintento);
		}
	}
}
