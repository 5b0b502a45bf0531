// Stand-in for the Unity engine: the transform hierarchy with real position, rotation and scale
// math (see README).
using System.Collections.Generic;

namespace UnityEngine {

	public partial class Transform : Component {
		internal readonly List<Transform> hijos = new List<Transform>();
		Transform padre;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position and rotation, as in Unity.
		public Transform parent {
			get { return padre; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform nuevo, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (padre != null) padre.hijos.Remove(this);
			padre = nuevo;
			if (padre != null) padre.hijos.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}

		public Transform root { get { return padre == null ? this : padre.root; } }
		public int childCount { get { return hijos.Count; } }
		public Transform GetChild(int index) { return hijos[index]; }

		Vector3 EscalaGlobal() {
			Vector3 s = localScale;
			return padre == null ? s : Vector3.Scale(padre.EscalaGlobal(), s);
		}

		public Vector3 position {
			get { return padre == null ? localPosition : padre.TransformPoint(localPosition); }
			set { localPosition = padre == null ? value : padre.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return padre == null ? localRotation : padre.rotation * localRotation; }
			set { localRotation = padre == null ? value : Quaternion.Inverse(padre.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(EscalaGlobal(), p); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = EscalaGlobal();
			return new Vector3(s.x != 0 ? l.x / s.x : 0, s.y != 0 ? l.y / s.y : 0, s.z != 0 ? l.z / s.z : 0);
		}

		// Finds a child by name or by a path of names ("a/b"), inactive ones too.
		public Transform Find(string name) {
			Transform actual = this;
			foreach (var parte in name.Split('/')) {
				Transform hallado = null;
				foreach (var h in actual.hijos) if (h.name == parte && !h.destruido) { hallado = h; break; }
				if (hallado == null) return null;
				actual = hallado;
			}
			return actual;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir);
		}

		// Moves along the object's own axes, as Unity's default Space.Self.
		public void Translate(Vector3 translation) { position += rotation * translation; }
	}
}
