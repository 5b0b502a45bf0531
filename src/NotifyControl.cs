using UnityEngine;

/// <summary>
/// Shows toast notifications (prizes, items, room events) through the scene's notification
/// manager: the object named "NotifyManager" with a TTN.NotifyManager component.
/// </summary>
public class NotifyControl : MonoBehaviour {

	public static NotifyControl instance;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (instance != this) {
			Destroy(this);
		}
	}

	/// <summary>
	/// Shows texto for duracion seconds in the corner esquina. The manager is looked up on each
	/// call because every scene has its own; with none in the scene the notification is only
	/// logged.
	/// </summary>
	public void GenerarNotificacion (Notify.notifyType tipo, string texto, float duracion, TTN.Corner esquina) {
		GameObject objetoManager = GameObject.Find("NotifyManager");
		if (objetoManager != null && objetoManager.GetComponent<TTN.NotifyManager>() != null) {
			objetoManager.GetComponent<TTN.NotifyManager>().Mostrar(texto, duracion, esquina);
		} else {
			Debug.LogWarning("No hay NotifyManager en la escena, notificacion (" + tipo + ") no mostrada: " + texto);
		}
	}

	/// <summary>
	/// The kind by its number, in the bottom right corner: GenerarNotificacion(3, ...) is a
	/// mediumLongBottomRight notification.
	/// </summary>
	public void GenerarNotificacion (int tipo, string texto, float duracion) {
		GenerarNotificacion((Notify.notifyType)tipo, texto, duracion, TTN.Corner.BottomRight);
	}
}
