// Stand-in for the Unity engine: time, application and scene loading, player prefs kept in a
// file, logging, and the plain components the game touches (animation, camera, lights, colliders,
// renderers, quality settings). See README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

	public static partial class Time {
		public static float timeScale = 1f;
		public static float deltaTime { get { return Engine.delta; } }
		public static float time { get { return Engine.tiempo; } }
		public static float timeSinceLevelLoad { get { return Engine.tiempo - Engine.inicioNivel; } }
		public static float realtimeSinceStartup { get { return Engine.tiempoReal; } }
	}

	public static partial class Application {
		public static string loadedLevelName = "";
		public static int loadedLevel = -1;

		// The load happens at the end of the current frame.
		public static void LoadLevel(string name) { Engine.PedirCarga(name); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.PedirCarga(levelName); }
		public static void Quit() {
			Debug.Log("Application.Quit");
			Engine.quitRequested = true;
		}
	}

	/// <summary>
	/// Kept in a JSON file so options survive a restart. The path is a setting: the environment
	/// variable PLAYERPREFS_FILE, else playerprefs.json in the working folder.
	/// </summary>
	public static partial class PlayerPrefs {
		static Dictionary<string, string> valores;
		static string ruta;

		public static string filePath {
			get { return ruta ?? (ruta = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"); }
			set { ruta = value; valores = null; }
		}

		static Dictionary<string, string> Valores() {
			if (valores != null) return valores;
			valores = File.Exists(filePath)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath)) ?? new Dictionary<string, string>()
				: new Dictionary<string, string>();
			return valores;
		}

		/// <summary>
		/// Every set writes the whole file at once through Save, unlike Unity, which keeps changes
		/// in memory until Save or quit.
		/// </summary>
		static void Poner(string key, string v) { Valores()[key] = v; Save(); }
		static string Leer(string key) { Valores().TryGetValue(key, out var v); return v; }

		public static void Save() { File.WriteAllText(filePath, JsonSerializer.Serialize(Valores())); }
		public static bool HasKey(string key) { return Valores().ContainsKey(key); }

		public static void SetInt(string key, int value) { Poner(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Poner(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Poner(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			return int.TryParse(Leer(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) {
			return float.TryParse(Leer(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Leer(key) ?? defaultValue; }
	}

	public static partial class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) {
			string donde = e.StackTrace?.Split('\n')[0].Trim() ?? "";
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + donde);
		}
	}

	public partial class AudioClip : Object { }
	public partial class Material : Object { }

	public partial class AnimationClip : Object {
		public float length = 1f;
	}

	public partial class AnimationState {
		public string name;
		public float speed = 1f;
		public float length = 1f;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	/// <summary>Plays clips by name on the simulated clock; nothing is drawn.</summary>
	public partial class Animation : Behaviour {
		readonly Dictionary<string, AnimationState> estados = new Dictionary<string, AnimationState>();
		string actual;
		WrapMode modo = WrapMode.Default, modoActual;
		// As in Unity, a new wrap mode reaches the clip already playing too.
		public WrapMode wrapMode { get { return modo; } set { modo = modoActual = value; } }
		float inicio;

		public void AddClip(AnimationClip clip, string newName) {
			estados[newName] = new AnimationState { name = newName, length = clip != null ? clip.length : 1f };
		}
		public AnimationState this[string name] {
			get {
				// An unknown name creates and returns a new state here, whereas Unity's Animation
				// indexer gives null for a clip it does not hold.
				if (!estados.TryGetValue(name, out var e)) estados[name] = e = new AnimationState { name = name };
				return e;
			}
		}
		// A clip that is already playing is not rewound, as in Unity.
		public bool Play(string animation) {
			if (!estados.ContainsKey(animation)) return false;
			if (actual == animation && isPlaying) return true;
			actual = animation;
			modoActual = wrapMode;
			inicio = Time.time;
			return true;
		}
		public void Stop() { actual = null; }
		public bool isPlaying {
			get {
				if (actual == null) return false;
				if (modoActual == WrapMode.Loop || modoActual == WrapMode.PingPong || modoActual == WrapMode.ClampForever) return true;
				var e = estados[actual];
				float v = Math.Abs(e.speed) < 1e-5f ? 1e-5f : Math.Abs(e.speed);
				return Time.time - inicio < e.length / v;
			}
		}
		public bool IsPlaying(string name) { return actual == name && isPlaying; }
	}

	public partial class Camera : Behaviour {
		public int cullingMask = -1;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
	}

	public partial class Light : Behaviour {
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public partial class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		internal virtual float Radio() { return 0.5f; }
	}

	public partial class SphereCollider : Collider {
		public float radius = 0.5f;
		internal override float Radio() { return radius; }
	}

	public partial class Rigidbody : Component { }

	public partial class Renderer : Component {
		public bool enabled = true;
	}
	public partial class MeshRenderer : Renderer { }

	public partial class Terrain : Behaviour {
		public bool drawTreesAndFoliage = true;
	}

	public partial class NavMeshAgent : Behaviour { }

	public static partial class RenderSettings {
		public static Color ambientLight = Color.gray;
		public static Color fogColor = Color.gray;
		public static Material skybox;
	}

	public enum BlendWeights { FourBones = 4 }

	public static partial class QualitySettings {
		static int nivel = 3;
		public static int antiAliasing;
		public static BlendWeights blendWeights = BlendWeights.FourBones;
		public static int maxQueuedFrames = 2;
		public static int pixelLightCount = 4;
		public static int shadowCascades = 2;
		public static float shadowDistance = 50f;
		public static int GetQualityLevel() { return nivel; }
		public static void SetQualityLevel(int index) { nivel = index; }
	}

	public partial struct LayerMask {
		static readonly List<string> capas = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		// Built-in layers keep Unity's numbers; any other name gets the next free user layer.
		public static int NameToLayer(string layerName) {
			// Unity returns -1 for a name that is no layer; this stub never does, since it adds
			// the name instead.
			int i = capas.IndexOf(layerName);
			if (i >= 0) return i;
			capas.Add(layerName);
			return capas.Count - 1;
		}
	}
}
