using UnityEngine;
using System.Collections;

/// <summary>
/// Sends mails through the server: to the account's own address, or to the administrator when
/// paraAdministrador is true. The server finds the address from the account's unique id.
/// </summary>
public class EmailNotify : MonoBehaviour {

	public static EmailNotify instance;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(this);
		}
	}

	/// <summary>
	/// The body may hold html (&lt;br&gt;, &lt;b&gt;); the button links to urlBoton. Nobody waits for it.
	/// </summary>
	public void SendEmail (string asunto, string cuerpo, string textoBoton, string urlBoton, bool paraAdministrador) {
		WWWForm formulario = new WWWForm();
		formulario.AddField("idUnico", ControlBD.instance.idUnico);
		formulario.AddField("asunto", asunto);
		formulario.AddField("cuerpo", cuerpo);
		formulario.AddField("textoBoton", textoBoton);
		formulario.AddField("urlBoton", urlBoton);
		formulario.AddField("paraAdministrador", paraAdministrador ? "1" : "0");
		StartCoroutine(ControlBD.instance.Peticion("sendEmail.php", formulario, null, null));
	}
}
