using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// A fresh game for each test, joined as the host joins it: the server stand-in in-process on a
/// free loopback port over a copy of the example data, player prefs in a temporary file, the
/// host's scenes, and the logo scene loaded.
/// </summary>
public static class Partida {
	public static Servidor servidor;
	public static string datos;
	/// <summary>Every text drawn while Hasta ran, since the game started.</summary>
	public static readonly System.Collections.Generic.HashSet<string> vistos = new System.Collections.Generic.HashSet<string>();

	public static void Nueva(Action<JsonNode> cambiarDatos = null) {
		servidor?.Stop();
		ReiniciarEstaticos();
		// The tests repeat exactly.
		UnityEngine.Random.InitState(1234);
		vistos.Clear();
		string carpeta = Path.Combine(Path.GetTempPath(), "partida-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(carpeta);
		datos = Path.Combine(carpeta, "datos.json");
		var json = JsonNode.Parse(File.ReadAllText(Path.Combine(Raiz(), "stubs", "Servidor", "datos.json")));
		cambiarDatos?.Invoke(json);
		File.WriteAllText(datos, json.ToJsonString());
		servidor = new Servidor();
		servidor.Start(0, datos);
		Environment.SetEnvironmentVariable("SERVIDOR_URL", servidor.Url);
		PlayerPrefs.filePath = Path.Combine(carpeta, "prefs.json");
		Escenas.Registrar();
		Engine.LoadFirst("Logo");
	}

	/// <summary>The account's row in a table of the server's data file, as stored now.</summary>
	public static string Fila(string usuario, string tabla, string id) {
		JsonNode json = null;
		// The server may be writing the file at this moment.
		for (int i = 0; json == null; i++) {
			try { json = JsonNode.Parse(File.ReadAllText(datos)); } catch (Exception) when (i < 50) { System.Threading.Thread.Sleep(10); }
		}
		var cuenta = json["cuentas"].AsArray().First(c => (string)c["usuario"] == usuario);
		return (string)cuenta["tablas"][tabla][id];
	}

	/// <summary>Logs in through the login form and runs until the world scene is shown.</summary>
	public static void Entrar(string usuario, string clave, bool esperarMundo = true) {
		Engine.Wait(1.2f);
		Engine.Click(480, 290); Engine.Frame();
		Engine.Type(usuario); Engine.Frame();
		Engine.Click(480, 360); Engine.Frame();
		Engine.Type(clave); Engine.Frame();
		Engine.Click(480, 420); Engine.Frame();
		if (esperarMundo) Hasta(() => Application.loadedLevelName.StartsWith("WORLD") && !LoadingScreen.loadingScreen, 20f);
	}

	/// <summary>Runs frames until the condition holds; fails after the given seconds.</summary>
	public static void Hasta(Func<bool> condicion, float segundos) {
		for (float t = 0; t < segundos; t += Engine.Paso) {
			if (condicion()) return;
			Engine.Frame();
			foreach (var d in GUI.drawn) if (d.text != null) vistos.Add(d.text);
		}
		throw new TimeoutException("Not reached in " + segundos + " s. Screen:\n" + Engine.Screen());
	}

	/// <summary>Clicks the centre of the first drawn element whose text is this one.</summary>
	public static void Pulsar(string texto) {
		var e = GUI.drawn.FirstOrDefault(d => d.text == texto && d.kind.StartsWith("Button"))
			?? throw new InvalidOperationException("No button \"" + texto + "\" on screen:\n" + Engine.Screen());
		Engine.Click(e.rect.x + e.rect.width / 2, e.rect.y + e.rect.height / 2);
		Engine.Frame();
	}

	public static bool EnPantalla(string texto) { return GUI.drawn.Any(d => d.text != null && d.text.Contains(texto)); }

	static string Raiz([System.Runtime.CompilerServices.CallerFilePath] string archivo = "") {
		return Path.GetDirectoryName(Path.GetDirectoryName(archivo));
	}

	// Every test starts from the state a new process has: the static fields of the game and its
	// stand-ins go back to the values they had before the first game ran.
	static readonly (FieldInfo campo, object valor)[] inicial = Estaticos().Select(f => (f, f.GetValue(null))).ToArray();

	static System.Collections.Generic.IEnumerable<FieldInfo> Estaticos() {
		foreach (var asm in new[] { typeof(UpdaterBD).Assembly, typeof(PhotonNetwork).Assembly, typeof(SoundManager).Assembly })
			foreach (var tipo in asm.GetTypes()) {
				if (tipo.IsGenericTypeDefinition) continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(tipo.TypeHandle);
				foreach (var f in tipo.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) yield return f;
			}
	}

	static void ReiniciarEstaticos() {
		Engine.Reset();
		foreach (var (campo, valor) in inicial) campo.SetValue(null, valor is Array a ? a.Clone() : valor);
	}
}
