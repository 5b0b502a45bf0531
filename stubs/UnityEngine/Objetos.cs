// Stand-in for the Unity engine: objects, components, behaviours and coroutines, done plainly
// (see README). Only what the game and the other stand-ins call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public partial class Object {
		string nombre = "";
		internal bool destruido;

		public virtual string name { get { return nombre; } set { nombre = value; } }

		// A destroyed object compares equal to null, as in Unity.
		static bool Vivo(Object o) { return !ReferenceEquals(o, null) && !o.destruido; }
		public static bool operator ==(Object x, Object y) {
			bool vx = Vivo(x), vy = Vivo(y);
			if (!vx || !vy) return vx == vy;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return Vivo(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !Vivo(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.Destruir(obj, 0f); }
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the root of the object's hierarchy, so a child keeps its whole tree, while
			// Unity applies this only to root objects and just warns for a child.
			if (go != null) go.transform.root.gameObject.persistente = true;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Clonador.Clonar(original, position, rotation);
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HideInInspector : Attribute { }

	public partial class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal readonly List<Component> componentes = new List<Component>();
		internal bool activo = true;
		internal bool persistente;
		internal bool esPrefab;
		readonly Transform trans;

		public GameObject(string name) {
			this.name = name;
			trans = new Transform();
			trans.go = this;
			componentes.Add(trans);
			Engine.Registrar(this);
		}

		public Transform transform { get { return trans; } }
		public bool activeSelf { get { return activo; } }
		public bool activeInHierarchy {
			get { return activo && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (activo == value) return;
			activo = value;
			if (value && activeInHierarchy) Engine.DespertarArbol(this);
			if (!value) Engine.PararCorutinasArbol(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type tipo) {
			var c = (Component)Activator.CreateInstance(tipo);
			c.go = this;
			componentes.Add(c);
			Engine.ComponenteNuevo(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (var c in componentes) if (c is T t && !c.destruido) return t;
			return default(T);
		}
		public T[] GetComponents<T>() {
			return componentes.Where(c => !c.destruido).OfType<T>().ToArray();
		}

		public static GameObject Find(string name) { return Engine.Buscar(name); }

		public void SendMessage(string methodName) { Mensajes.Enviar(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Mensajes.Enviar(this, methodName, value, true); }
	}

	public partial class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public partial class Behaviour : Component {
		/// <summary>
		/// A plain field here: changing it calls no OnEnable or OnDisable, which Unity calls when a
		/// behaviour is switched on or off.
		/// </summary>
		public bool enabled = true;
	}

	public partial class MonoBehaviour : Behaviour {
		public bool useGUILayout = true;
		internal bool despierto, iniciado;
		internal readonly List<Coroutine> corutinas = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine(this, routine);
			corutinas.Add(c);
			c.Paso();
			return c;
		}
		public Coroutine StartCoroutine(string methodName, object value) {
			var m = Mensajes.Metodo(GetType(), methodName, value != null ? 1 : 0);
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return StartCoroutine(e);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.terminada = true; }
		public void StopAllCoroutines() { foreach (var c in corutinas) c.terminada = true; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float segundos;
		public WaitForSeconds(float seconds) { segundos = seconds; }
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	/// <summary>
	/// A running coroutine: a stack of enumerators stepped once a frame until what it waits for is
	/// done.
	/// </summary>
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour dueno;
		readonly Stack<IEnumerator> pila = new Stack<IEnumerator>();
		internal bool terminada;
		object esperando;
		float hasta;
		internal long ultimoFrame;

		internal Coroutine(MonoBehaviour dueno, IEnumerator rutina) {
			this.dueno = dueno;
			ultimoFrame = Engine.frame;
			pila.Push(rutina);
		}

		internal bool Lista() {
			if (esperando == null) return true;
			switch (esperando) {
				case WaitForSeconds _: return Time.time >= hasta;
				case Coroutine c: return c.terminada;
				case AsyncOperation a: return a.isDone;
				case WWW w: w.Esperar(); return true;
				default: return true;
			}
		}

		// Runs the coroutine until its next yield.
		internal void Paso() {
			esperando = null;
			while (!terminada) {
				if (dueno.destruido || dueno.go.destruido) { terminada = true; return; }
				var actual = pila.Peek();
				bool sigue;
				// An exception is logged and ends this coroutine only, as in Unity.
				try { sigue = actual.MoveNext(); } catch (Exception e) { Debug.LogException(e); terminada = true; return; }
				if (!sigue) {
					pila.Pop();
					if (pila.Count == 0) { terminada = true; return; }
					continue;
				}
				object y = actual.Current;
				if (y is IEnumerator anidada) { pila.Push(anidada); continue; }
				esperando = y;
				if (y is WaitForSeconds w) hasta = Time.time + w.segundos;
				return;
			}
		}
	}

	/// <summary>
	/// Calls Unity messages by name (private ones too), as the engine does.
	/// </summary>
	public static class Mensajes {
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// Finds a method with this name and, if possible, this number of parameters.
		public static MethodInfo Metodo(Type tipo, string nombre, int parametros) {
			var clave = (tipo, nombre, parametros);
			if (cache.TryGetValue(clave, out var m)) return m;
			MethodInfo hallado = null;
			for (var t = tipo; t != null && hallado == null; t = t.BaseType) {
				var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == nombre && x.GetParameters().Length <= 1).ToList();
				hallado = ms.FirstOrDefault(x => x.GetParameters().Length == parametros) ?? ms.FirstOrDefault();
			}
			cache[clave] = hallado;
			return hallado;
		}

		public static bool Llamar(MonoBehaviour b, string nombre, object valor, bool conValor) {
			var m = Metodo(b.GetType(), nombre, conValor ? 1 : 0);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new[] { valor } : null;
			object r;
			try {
				r = m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return true;
			}
			if (r is IEnumerator e2) b.StartCoroutine(e2);
			return true;
		}

		public static void Enviar(GameObject go, string nombre, object valor, bool conValor) {
			bool alguno = false;
			foreach (var c in go.componentes.ToArray())
				if (c is MonoBehaviour b && !b.destruido) alguno |= Llamar(b, nombre, valor, conValor);
			if (!alguno) Debug.LogError("SendMessage " + nombre + " has no receiver!");
		}
	}
}
