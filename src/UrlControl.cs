/*
 * Holds the server-relative path of the login account script.
 */
using UnityEngine;

public class UrlControl : MonoBehaviour {
	public static string loginUser			= "FightFantasy/ControlDB/loginAccount.php";
}
