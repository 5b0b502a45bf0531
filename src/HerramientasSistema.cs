using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Utility toolbox shared by every scene: waits in real time (they keep running while
/// Time.timeScale is 0), rect arithmetic for the windows and the current date in seconds.
/// </summary>
public class HerramientasSistema : MonoBehaviour {

	public static HerramientasSistema instance;

	/// <summary>
	/// Seconds since 1970-01-01 (UTC) at the last CalcularTime call. The boost end dates are kept
	/// in the same unit, so a 2 day boost ends at fechaActual + 172800.
	/// </summary>
	public static int fechaActual;

	static readonly DateTime inicioFechas = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	void Awake () {
		// Only the first instance stays and it lives through scene loads, as the waits started on
		// it are used by every scene.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			CalcularTime();
		} else if (instance != this) {
			Destroy(this);
		}
	}

	/// <summary>
	/// Waits the given seconds of real time, not scaled time, so it also ends while the game is
	/// paused. Must be run with StartCoroutine by the caller.
	/// </summary>
	public IEnumerator WaitForRealSeconds (float time) {
		float fin = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < fin) {
			yield return null;
		}
	}

	/// <summary>
	/// Adds the two rects field by field: position and size. new Rect(10, 20, 100, 50) plus
	/// new Rect(5, 0, -10, 0) gives (15, 20, 90, 50).
	/// </summary>
	public static Rect SumarRectas (Rect a, Rect b) {
		return new Rect(a.x + b.x, a.y + b.y, a.width + b.width, a.height + b.height);
	}

	//Actualiza fechaActual con la fecha de este momento
	public void CalcularTime () {
		fechaActual = (int)(DateTime.UtcNow - inicioFechas).TotalSeconds;
	}
}
