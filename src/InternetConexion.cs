using UnityEngine;
using System.Collections;

/// <summary>
/// Connectivity state of the game with its server. ControlBD lowers the flag when a call cannot
/// reach the server and raises it again with the next answer; the loader and the main interface
/// read it to show the connection failure.
/// </summary>
public class InternetConexion : MonoBehaviour {

	public static bool thereIsConnection = true;
}
