// Stand-in for Photon PUN classic 1.x: the network view of an object (its id, owner flag,
// instantiation data) and RPCs, run on this client's copy of the object.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Identifies an object across the network. Each view gets a free id when it wakes (or keeps the
/// one it was given, if free); Find looks views up by id. With one client in the process every
/// object is this client's own unless a test says otherwise.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour {
	public int viewID;
	public bool isMine = true;
	public object[] instantiationData;

	// Live views by id; made on first use, so putting the fields back to their start values
	// forgets them all.
	static Dictionary<int, PhotonView> mapa;
	static int ultimoID;

	static Dictionary<int, PhotonView> vistas {
		get { return mapa ?? (mapa = new Dictionary<int, PhotonView>()); }
	}

	void Awake() {
		Registrar();
	}

	void OnDestroy() {
		PhotonView vista;
		if (vistas.TryGetValue(viewID, out vista) && ReferenceEquals(vista, this)) {
			vistas.Remove(viewID);
		}
	}

	// Keeps the view's id if no other live view has it, else gives it the next free one.
	internal void Registrar() {
		PhotonView otra;
		if (viewID != 0 && vistas.TryGetValue(viewID, out otra)) {
			if (ReferenceEquals(otra, this)) {
				return;
			}
			if (otra != null) {
				viewID = 0;
			}
		}
		if (viewID == 0) {
			do {
				ultimoID++;
			} while (vistas.ContainsKey(ultimoID) && vistas[ultimoID] != null);
			viewID = ultimoID;
		}
		vistas[viewID] = this;
	}

	public static PhotonView Find(int viewID) {
		PhotonView vista;
		if (vistas.TryGetValue(viewID, out vista) && vista != null) {
			return vista;
		}
		return null;
	}

	/// <summary>
	/// Calls the method by name on this object's behaviours, with the parameters as the argument
	/// list. The only client is this one, so PhotonTargets.All runs it here, at once.
	/// </summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		object[] argumentos = parameters ?? new object[0];
		bool alguno = false;
		foreach (UnityEngine.MonoBehaviour comportamiento in GetComponents<UnityEngine.MonoBehaviour>()) {
			MethodInfo metodo = BuscarMetodo(comportamiento.GetType(), methodName, argumentos.Length);
			if (metodo == null) {
				continue;
			}
			alguno = true;
			object resultado;
			try {
				resultado = metodo.Invoke(comportamiento, argumentos);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				continue;
			}
			if (resultado is IEnumerator) {
				comportamiento.StartCoroutine((IEnumerator)resultado);
			}
		}
		if (!alguno) {
			Debug.LogError("PhotonView with ID " + viewID + ": no method " + methodName + " with " + argumentos.Length + " parameters on " + gameObject.name);
		}
	}

	static MethodInfo BuscarMetodo(System.Type tipo, string nombre, int parametros) {
		for (System.Type t = tipo; t != null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (m.Name == nombre && m.GetParameters().Length == parametros) {
					return m;
				}
			}
		}
		return null;
	}
}
