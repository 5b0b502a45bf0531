// The scenes, built in code as the scripts look their objects up (scenes are not written as
// Unity files). Each builder plays the inspector: it sets the values the scripts need.
using UnityEngine;

public static partial class Escenas {

	public static void Registrar() {
		Engine.RegisterScene("Logo", Logo);
		Engine.RegisterScene("LoginAccount", Login);
		Engine.RegisterScene("WORLD-Ciudadela", Mundo);
		RegistrarOnline();
	}

	static void Logo() {
		var logo = new GameObject("Logo");
		logo.AddComponent<LogoZalreren>().TiempoEstancia = 1f;
	}

}
