// Stand-in for the Unity engine: Object.Instantiate. Clones an object, its children and its
// components' fields; references inside the cloned hierarchy point at the clones, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	/// <summary>
	/// Builds a copy of a GameObject's hierarchy, records original objects against their copies in
	/// one map, then copies component fields through that map so references inside the hierarchy
	/// point at the copies.
	/// </summary>
	static class Clonador {

		internal static Object Clonar(Object original, Vector3? posicion, Quaternion? rotacion) {
			GameObject origen = original as GameObject ?? (original as Component)?.gameObject;
			if (origen == null) throw new ArgumentException("Instantiate needs a GameObject or a Component");
			var mapa = new Dictionary<Object, Object>();
			GameObject copia = null;
			Engine.Diferido(() => {
				copia = CopiarArbol(origen, null, mapa);
				copia.name = origen.name + "(Clone)";
				foreach (var par in mapa)
					if (par.Key is Component c && !(c is Transform)) CopiarCampos(c, (Component)par.Value, mapa);
				if (posicion != null) copia.transform.position = posicion.Value;
				if (rotacion != null) copia.transform.rotation = rotacion.Value;
			});
			return original is GameObject ? copia : mapa[original];
		}

		static GameObject CopiarArbol(GameObject go, Transform padre, Dictionary<Object, Object> mapa) {
			var nuevo = new GameObject(go.name) { tag = go.tag, layer = go.layer };
			nuevo.activo = go.activo;
			mapa[go] = nuevo;
			mapa[go.transform] = nuevo.transform;
			if (padre != null) nuevo.transform.SetParent(padre, false);
			nuevo.transform.localPosition = go.transform.localPosition;
			nuevo.transform.localRotation = go.transform.localRotation;
			nuevo.transform.localScale = go.transform.localScale;
			foreach (var c in go.componentes)
				if (!(c is Transform) && !c.destruido) mapa[c] = nuevo.AddComponent(c.GetType());
			foreach (var h in go.transform.hijos) CopiarArbol(h.gameObject, nuevo.transform, mapa);
			return nuevo;
		}

		// Fields declared below the engine's own base classes (which hold the engine's state).
		static void CopiarCampos(Component de, Component a, Dictionary<Object, Object> mapa) {
			// This stub copies private fields that are not serialized; Unity copies only
			// serialized fields, so in Unity such a field keeps its initial value in the clone.
			for (var t = de.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly) f.SetValue(a, Copiar(f.GetValue(de), mapa, 0));
			if (de is Behaviour bd) ((Behaviour)a).enabled = bd.enabled;
		}

		// Serializable data is copied deeply, engine objects inside the clone are remapped.
		static object Copiar(object v, Dictionary<Object, Object> mapa, int nivel) {
			if (v == null || nivel > 8) return v;
			if (v is Object o) return mapa.TryGetValue(o, out var m) ? m : o;
			var tipo = v.GetType();
			if (tipo.IsPrimitive || tipo.IsEnum || v is string || tipo.IsValueType) return v;
			if (v is Array arr) {
				var nuevo = Array.CreateInstance(tipo.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) nuevo.SetValue(Copiar(arr.GetValue(i), mapa, nivel + 1), i);
				return nuevo;
			}
			if (v is IList lista && tipo.IsGenericType) {
				var nueva = (IList)Activator.CreateInstance(tipo);
				foreach (var e in lista) nueva.Add(Copiar(e, mapa, nivel + 1));
				return nueva;
			}
			if (tipo.IsDefined(typeof(SerializableAttribute), false)) {
				var nuevo = RuntimeHelpers.GetUninitializedObject(tipo);
				for (var t = tipo; t != null && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(nuevo, Copiar(f.GetValue(v), mapa, nivel + 1));
				return nuevo;
			}
			return v;
		}
	}
}
