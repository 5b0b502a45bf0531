// Stand-in for the Unity engine: the player loop the host drives (scenes, frames, a simulated
// clock, input, destruction, triggers, prefabs). Not part of Unity's API: these are the hooks the
// host, the other stand-ins and the tests use (see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public static class Engine {
		public const float Paso = 1f / 60f;

		static readonly List<GameObject> vivos = new List<GameObject>();
		static readonly Dictionary<string, Action> escenas = new Dictionary<string, Action>();
		static readonly List<string> ordenEscenas = new List<string>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<MonoBehaviour> pendientesAwake = new List<MonoBehaviour>();
		static readonly List<(Object obj, float cuando)> porDestruir = new List<(Object, float)>();
		static HashSet<(Collider, Collider)> contactos = new HashSet<(Collider, Collider)>();
		static int diferir;
		static string cargaPendiente;
		static AsyncOperation operacionPendiente;
		static Vector2? clickPendiente;
		static readonly List<KeyCode> teclasPendientes = new List<KeyCode>();
		static string textoPendiente;

		internal static long frame;
		internal static float tiempo, tiempoReal, inicioNivel, delta;
		internal static readonly HashSet<KeyCode> teclas = new HashSet<KeyCode>();

		/// <summary>Set by Application.Quit; the host stops when it sees it.</summary>
		public static bool quitRequested;

		// ---------------------------------------------------------------- scenes and prefabs
		public static void RegisterScene(string name, Action build) {
			if (!escenas.ContainsKey(name)) ordenEscenas.Add(name);
			escenas[name] = build;
		}

		public static void LoadFirst(string name) { Cargar(name, null); }

		public static void RegisterPrefab(GameObject go) {
			foreach (var g in Arbol(go)) { vivos.Remove(g); g.esPrefab = true; }
			prefabs[go.name] = go;
		}

		public static GameObject Prefab(string name) {
			prefabs.TryGetValue(name, out var go);
			return go;
		}

		internal static AsyncOperation PedirCarga(string nombre) {
			cargaPendiente = nombre;
			operacionPendiente = new AsyncOperation();
			return operacionPendiente;
		}

		static void Cargar(string nombre, AsyncOperation op) {
			if (!escenas.ContainsKey(nombre)) {
				Debug.LogError("Scene '" + nombre + "' couldn't be loaded: it is not registered");
				return;
			}
			foreach (var go in vivos.ToArray())
				if (go.transform.parent == null && !go.persistente) DestruirAhora(go);
			Application.loadedLevelName = nombre;
			Application.loadedLevel = ordenEscenas.IndexOf(nombre);
			inicioNivel = tiempo;
			Diferido(escenas[nombre]);
			Broadcast("OnLevelWasLoaded", Application.loadedLevel);
			if (op != null) op.isDone = true;
		}

		// Runs the action with Awake held back, then wakes every component it added (as a scene
		// load or an Instantiate does).
		internal static void Diferido(Action accion) {
			diferir++;
			try { accion(); } finally { diferir--; }
			if (diferir > 0) return;
			var lista = pendientesAwake.ToArray();
			pendientesAwake.Clear();
			foreach (var b in lista)
				if (!b.destruido && !b.go.esPrefab && b.go.activeInHierarchy && !b.despierto) Despertar(b);
		}

		// ---------------------------------------------------------------- objects
		internal static void Registrar(GameObject go) { vivos.Add(go); }
		internal static IEnumerable<GameObject> Vivos() { return vivos.Where(g => !g.destruido); }

		internal static void ComponenteNuevo(Component c) {
			if (!(c is MonoBehaviour b)) return;
			if (diferir > 0) { pendientesAwake.Add(b); return; }
			if (!c.go.esPrefab && c.go.activeInHierarchy) Despertar(b);
		}

		static void Despertar(MonoBehaviour b) {
			b.despierto = true;
			Mensajes.Llamar(b, "Awake", null, false);
			Mensajes.Llamar(b, "OnEnable", null, false);
		}

		internal static void DespertarArbol(GameObject go) {
			if (go.esPrefab || diferir > 0) return;
			foreach (var c in go.componentes.ToArray())
				if (c is MonoBehaviour b && !b.despierto && !b.destruido) Despertar(b);
			foreach (var h in go.transform.hijos.ToArray())
				if (h.gameObject.activeSelf) DespertarArbol(h.gameObject);
		}

		internal static void PararCorutinasArbol(GameObject go) {
			foreach (var g in Arbol(go))
				foreach (var c in g.componentes)
					if (c is MonoBehaviour b) b.StopAllCoroutines();
		}

		static IEnumerable<GameObject> Arbol(GameObject go) {
			yield return go;
			foreach (var h in go.transform.hijos.ToArray())
				foreach (var g in Arbol(h.gameObject)) yield return g;
		}

		internal static GameObject Buscar(string nombre) {
			if (nombre.Contains("/")) {
				var partes = nombre.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var r in Vivos())
					if (r.transform.parent == null && r.name == partes[0] && r.activeInHierarchy) {
						if (partes.Length == 1) return r;
						var t = r.transform.Find(partes[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Vivos().FirstOrDefault(g => g.name == nombre && g.activeInHierarchy);
		}

		internal static void Destruir(Object obj, float t) {
			if (ReferenceEquals(obj, null) || obj.destruido) return;
			porDestruir.Add((obj, tiempo + t));
		}

		static void DestruirAhora(Object obj) {
			if (obj.destruido) return;
			if (obj is GameObject go) {
				foreach (var g in Arbol(go).Reverse().ToList()) {
					foreach (var c in g.componentes.ToArray()) DestruirComponente(c);
					g.destruido = true;
					vivos.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.hijos.Remove(go.transform);
			} else if (obj is Transform tr) {
				// Destroying a Transform destroys its whole GameObject in this stub, unlike Unity,
				// which refuses to destroy a Transform and logs an error.
				DestruirAhora(tr.gameObject);
			} else if (obj is Component c) {
				DestruirComponente(c);
				c.go.componentes.Remove(c);
			} else {
				obj.destruido = true;
			}
		}

		static void DestruirComponente(Component c) {
			if (c.destruido) return;
			if (c is MonoBehaviour b) {
				if (b.despierto) Mensajes.Llamar(b, "OnDestroy", null, false);
				b.StopAllCoroutines();
			}
			c.destruido = true;
		}

		static List<MonoBehaviour> Comportamientos() {
			var lista = new List<MonoBehaviour>();
			foreach (var go in vivos.ToArray())
				if (!go.destruido && go.activeInHierarchy)
					foreach (var c in go.componentes)
						if (c is MonoBehaviour b && !b.destruido && b.despierto) lista.Add(b);
			return lista;
		}

		/// <summary>Calls the method by name on every live, active behaviour that has it.</summary>
		public static void Broadcast(string method, object arg = null) {
			foreach (var b in Comportamientos())
				if (!b.destruido && b.go.activeInHierarchy) Mensajes.Llamar(b, method, arg, arg != null);
		}

		// ---------------------------------------------------------------- input from the host
		public static void Click(float x, float y) { clickPendiente = new Vector2(x, y); }
		public static void Key(KeyCode k) { teclasPendientes.Add(k); }
		public static void Type(string text) { textoPendiente = (textoPendiente ?? "") + text; }

		public static bool Touch(string objectName) {
			var go = Buscar(objectName);
			if (go == null) return false;
			foreach (var c in go.componentes.ToArray())
				if (c is MonoBehaviour b && b.despierto && !b.destruido) Mensajes.Llamar(b, "OnMouseDown", null, false);
			return true;
		}

		public static string Screen() { return GUI.Pantalla(); }

		// ---------------------------------------------------------------- the frame
		public static void Frames(int n) { for (int i = 0; i < n && !quitRequested; i++) Frame(); }
		public static void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds / Paso - 0.001f)); }

		public static void Frame() {
			frame++;
			delta = Paso * Time.timeScale;
			tiempo += delta;
			tiempoReal += Paso;
			teclas.Clear();
			foreach (var k in teclasPendientes) teclas.Add(k);
			teclasPendientes.Clear();

			foreach (var b in Comportamientos())
				if (!b.iniciado && b.enabled && !b.destruido) {
					b.iniciado = true;
					Mensajes.Llamar(b, "Start", null, false);
				}
			Disparadores();
			// Unlike Unity, this stub never sends FixedUpdate or LateUpdate.
			foreach (var b in Comportamientos())
				if (b.iniciado && b.enabled && !b.destruido && b.go.activeInHierarchy) Mensajes.Llamar(b, "Update", null, false);

			foreach (var b in Comportamientos())
				foreach (var c in b.corutinas.ToArray()) {
					if (!c.terminada && c.ultimoFrame < frame && c.Lista()) {
						c.ultimoFrame = frame;
						c.Paso();
					}
					if (c.terminada) b.corutinas.Remove(c);
				}

			// Destroy takes effect after the Update loop, before the frame is drawn (and again for
			// what OnGUI destroys), as in Unity.
			DestruirPendientes();
			GUI.EmpezarPase(clickPendiente, textoPendiente);
			clickPendiente = null;
			textoPendiente = null;
			foreach (var b in Comportamientos())
				if (b.enabled && !b.destruido && b.go.activeInHierarchy && Mensajes.Metodo(b.GetType(), "OnGUI", 0) != null) {
					GUI.ReiniciarEstado();
					Mensajes.Llamar(b, "OnGUI", null, false);
				}

			DestruirPendientes();
			if (cargaPendiente != null) {
				string nombre = cargaPendiente;
				var op = operacionPendiente;
				cargaPendiente = null;
				operacionPendiente = null;
				Cargar(nombre, op);
			}
		}

		static void DestruirPendientes() {
			foreach (var d in porDestruir.ToArray())
				if (d.cuando <= tiempo) { porDestruir.Remove(d); DestruirAhora(d.obj); }
		}

		// Trigger messages from sphere overlaps between colliders of different objects.
		static void Disparadores() {
			var cols = new List<Collider>();
			foreach (var go in Vivos())
				if (go.activeInHierarchy)
					foreach (var c in go.componentes) if (c is Collider col && col.enabled && !col.destruido) cols.Add(col);
			var ahora = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					if (a.go == b.go) continue;
					float d = Vector3.Distance(a.transform.position, b.transform.position);
					// Unity sends trigger messages only when one of the two colliders is a trigger
					// and one side has a Rigidbody. This stub sends them for any two enabled
					// colliders on different objects, whether or not either is a trigger, when
					// their centres are no farther apart than the sum of their Radio values. No
					// OnCollision messages are sent.
					if (d <= a.Radio() + b.Radio()) ahora.Add((a, b));
				}
			foreach (var p in ahora) {
				string msg = contactos.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				Enviar(p.Item1, p.Item2, msg);
			}
			// As in Unity, a collider that is destroyed, disabled or deactivated sends no exit.
			foreach (var p in contactos)
				if (!ahora.Contains(p) && cols.Contains(p.Item1) && cols.Contains(p.Item2)) Enviar(p.Item1, p.Item2, "OnTriggerExit");
			contactos = ahora;
		}

		// Disabled behaviours get trigger messages too, as in Unity.
		static void Enviar(Collider a, Collider b, string msg) {
			foreach (var c in a.go.componentes.ToArray())
				if (c is MonoBehaviour m && m.despierto && !m.destruido) Mensajes.Llamar(m, msg, b, true);
			foreach (var c in b.go.componentes.ToArray())
				if (c is MonoBehaviour m && m.despierto && !m.destruido) Mensajes.Llamar(m, msg, a, true);
		}

		/// <summary>Destroys everything and forgets scenes and prefabs; the clock goes back to 0.</summary>
		public static void Reset() {
			foreach (var go in vivos.ToArray()) if (go.transform.parent == null) DestruirAhora(go);
			vivos.Clear();
			escenas.Clear();
			ordenEscenas.Clear();
			prefabs.Clear();
			pendientesAwake.Clear();
			porDestruir.Clear();
			contactos.Clear();
			cargaPendiente = null;
			operacionPendiente = null;
			clickPendiente = null;
			textoPendiente = null;
			teclasPendientes.Clear();
			teclas.Clear();
			frame = 0;
			tiempo = tiempoReal = inicioNivel = delta = 0f;
			Time.timeScale = 1f;
			quitRequested = false;
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
			RenderSettings.ambientLight = RenderSettings.fogColor = Color.gray;
			RenderSettings.skybox = null;
			QualitySettings.SetQualityLevel(3);
			GUIUtility.hotControl = 0;
			GUI.Reiniciar();
		}
	}
}
