/*
 * Waits TiempoEstancia seconds, then loads the LoginAccount scene asynchronously and logs when it
 * finishes.
 */
using UnityEngine;
using System.Collections;

public class LogoZalreren : MonoBehaviour {

	float ContadorSaltar;
	public float TiempoEstancia = 1f;
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(TiempoEstancia);
		var async = Application.LoadLevelAsync("LoginAccount");
		yield return async;
		Debug.Log("Loading complete");
	}
}
