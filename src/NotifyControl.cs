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
	/// Shows texto for duracion seconds in the corner esquina.
	/// </summary>
	public void GenerarNotificacion (Notify.notifyType tipo, string texto, float duracion, TTN.Corner esquina) {
		GameObject.Find("NotifyManager").GetComponent<TTN.NotifyManager>().Mostrar(texto, duracion, esquina);
	}

	/// <summary>
	/// The kind by its number, in the bottom right corner: GenerarNotificacion(3, ...) is a
	/// mediumLongBottomRight notification.
	/// </summary>
	public void GenerarNotificacion (int tipo, string texto, float duracion) {
		GenerarNotificacion((Notify.notifyType)tipo, texto, duracion, TTN.Corner.BottomRight);
	}
}
