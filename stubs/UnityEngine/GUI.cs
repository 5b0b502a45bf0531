// Stand-in for the Unity engine: immediate-mode GUI. Each OnGUI pass records what it draws
// (kind, rect on screen, text or texture, style, enabled) and controls answer the click, keys and
// text the host delivered for the frame (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace UnityEngine {

	public static partial class Screen {
		/// <summary>
		/// Fixed at 1280 by 720 here and settable, while Unity reports the size of the actual
		/// window.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public enum EventType { Layout, Repaint }

	/// <summary>The host runs one OnGUI pass a frame, which is its repaint pass.</summary>
	public class Event {
		public static readonly Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public partial class Texture : Object {
		public int width = 64;
		public int height = 64;
	}

	/// <summary>A blank placeholder with a name (the art is missing).</summary>
	public partial class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(string name) { this.name = name; }

		Color[] pixeles;

		/// <summary>
		/// Pixels outside the texture are dropped here, while Unity clamps or repeats them by the
		/// texture's wrap mode.
		/// </summary>
		public void SetPixel(int x, int y, Color color) {
			if (pixeles == null) pixeles = new Color[width * height];
			if (x >= 0 && y >= 0 && x < width && y < height) pixeles[y * width + x] = color;
		}

		// Unity uploads the pixels to the graphics card here; with no card the pixels are already kept.
		public void Apply() { }
	}

	public partial class GUIStyleState {
		public Texture2D background;
	}

	public partial class GUIStyle {
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
		// A style named by a string is looked up in the current skin.
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
	}

	public partial class GUISkin : Object {
		public GUIStyle box = new GUIStyle("box"), button = new GUIStyle("button"), label = new GUIStyle("label");
		public GUIStyle textField = new GUIStyle("textfield"), textArea = new GUIStyle("textarea"), toggle = new GUIStyle("toggle");
		public GUIStyle window = new GUIStyle("window");
		public GUIStyle horizontalSlider = new GUIStyle("horizontalslider"), horizontalSliderThumb = new GUIStyle("horizontalsliderthumb");
		public GUIStyle verticalSlider = new GUIStyle("verticalslider"), verticalSliderThumb = new GUIStyle("verticalsliderthumb");
		public GUIStyle horizontalScrollbar = new GUIStyle("horizontalscrollbar"), horizontalScrollbarThumb = new GUIStyle("horizontalscrollbarthumb");
		public GUIStyle verticalScrollbar = new GUIStyle("verticalscrollbar"), verticalScrollbarThumb = new GUIStyle("verticalscrollbarthumb");
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle GetStyle(string styleName) {
			// Only these built-in styles are searched by name; the vertical slider, vertical
			// slider thumb and scrollbar styles are not, so their names give a new style from this
			// stub where Unity's skin would return its own.
			foreach (var s in new[] { box, button, label, textField, textArea, toggle, window, horizontalSlider, horizontalSliderThumb })
				if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			foreach (var s in customStyles)
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			return new GUIStyle(styleName);
		}
	}

	public sealed class GUILayoutOption { }

	public static partial class GUIUtility {
		public static int hotControl;
	}

	/// <summary>One thing an OnGUI pass drew.</summary>
	public sealed class GUIElement {
		public string kind, text, style;
		public Rect rect;
		public bool enabled;
		public override string ToString() {
			var sb = new StringBuilder();
			sb.Append(kind.PadRight(8));
			sb.Append(string.Format(CultureInfo.InvariantCulture, " [{0:0},{1:0} {2:0}x{3:0}]", rect.x, rect.y, rect.width, rect.height));
			if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
			if (!string.IsNullOrEmpty(style)) sb.Append(" style=").Append(style);
			if (!enabled) sb.Append(" (disabled)");
			return sb.ToString();
		}
	}

	public static partial class GUI {
		public static Color color = Color.white;
		public static bool enabled = true;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		static GUISkin pielPorDefecto;
		static GUISkin piel;
		public static GUISkin skin {
			get { return piel ?? (piel = PielPorDefecto()); }
			set { piel = value ?? PielPorDefecto(); }
		}
		static GUISkin PielPorDefecto() { return pielPorDefecto ?? (pielPorDefecto = new GUISkin { name = "default" }); }

		static List<GUIElement> pase = new List<GUIElement>();
		static Vector2? click;
		static string texto;
		static int campoEnfocado = -1, campoActual;

		/// <summary>What the last frame's OnGUI passes drew.</summary>
		public static IReadOnlyList<GUIElement> drawn { get { return pase; } }

		internal static void EmpezarPase(Vector2? clickDelFrame, string textoDelFrame) {
			pase = new List<GUIElement>();
			click = clickDelFrame;
			texto = textoDelFrame;
			campoActual = 0;
			if (click != null) campoEnfocado = -1;
		}

		// Unity resets the GUI state at the start of each OnGUI call.
		internal static void ReiniciarEstado() {
			matrix = Matrix4x4.identity;
			color = Color.white;
			enabled = true;
			piel = null;
		}

		internal static void Reiniciar() {
			pase = new List<GUIElement>();
			click = null;
			texto = null;
			campoEnfocado = -1;
			ReiniciarEstado();
		}

		internal static string Pantalla() {
			return string.Join("\n", pase.Select(e => e.ToString()));
		}

		static Rect EnPantalla(Rect r) {
			Vector3 p = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0));
			return new Rect(p.x, p.y, r.width * matrix.m00, r.height * matrix.m11);
		}

		static Rect Anotar(string tipo, Rect r, string t, GUIStyle estilo) {
			var e = new GUIElement { kind = tipo, rect = EnPantalla(r), text = t, style = estilo?.name, enabled = enabled };
			pase.Add(e);
			return e.rect;
		}

		// The first enabled control drawn under the click takes it, as in Unity.
		static bool Pulsado(Rect enPantalla) {
			if (click == null || !enabled || !enPantalla.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		static string Nombre(Texture t) { return t == null ? "(none)" : "<" + t.name + ">"; }

		public static void Label(Rect position, string text) { Anotar("Label", position, text, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Anotar("Label", position, text, style); }
		public static void Box(Rect position, string text) { Anotar("Box", position, text, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Anotar("Box", position, text, style); }
		public static void DrawTexture(Rect position, Texture image) { Anotar("Texture", position, Nombre(image), null); }

		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Pulsado(Anotar("Button", position, text, style)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Pulsado(Anotar("Button", position, Nombre(image), style)); }

		public static bool Toggle(Rect position, bool value, string text) { return Toggle(position, value, text, skin.toggle); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) {
			var r = Anotar("Toggle", position, (value ? "[x] " : "[ ] ") + text, style);
			return Pulsado(r) ? !value : value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) {
			var r = Anotar("Slider", position, value.ToString("0.##", CultureInfo.InvariantCulture), skin.horizontalSlider);
			Vector2? c = click;
			// The right edge counts, so a click at the slider's right end gives its maximum.
			if (Pulsado(new Rect(r.x, r.y, r.width + 1f, r.height))) return leftValue + Mathf.Min((c.Value.x - r.x) / r.width, 1f) * (rightValue - leftValue);
			return value;
		}

		public static string TextField(Rect position, string text) { return TextField(position, text, skin.textField); }
		public static string TextField(Rect position, string text, GUIStyle style) { return Campo(position, text, style, null); }
		public static string PasswordField(Rect position, string password, char maskChar) { return PasswordField(position, password, maskChar, skin.textField); }
		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) {
			return Campo(position, password, style, maskChar);
		}

		// A click inside a text field focuses it; text the host types goes into the focused field.
		static string Campo(Rect position, string valor, GUIStyle style, char? mascara) {
			int id = campoActual++;
			var e = new GUIElement { kind = "Field", rect = EnPantalla(position), style = style?.name, enabled = enabled };
			pase.Add(e);
			if (Pulsado(e.rect)) campoEnfocado = id;
			// Typed text is only appended to the end of the focused field; there is no cursor,
			// selection or deletion, which Unity's text fields handle.
			if (id == campoEnfocado) {
				e.kind = "Field*";
				if (texto != null) {
					valor = (valor ?? "") + texto;
					texto = null;
				}
			}
			e.text = mascara == null ? valor : new string(mascara.Value, (valor ?? "").Length);
			return valor;
		}
	}

	public static partial class GUILayout {
		static Rect area;
		static float siguienteY;

		public static void BeginArea(Rect screenRect, GUIStyle style) {
			area = screenRect;
			siguienteY = screenRect.y;
			if (style != null && style.name != "none") GUI.Box(screenRect, "", style);
		}
		/// <summary>
		/// Restores nothing, so an area opened inside another does not give the outer area back
		/// afterwards as it does in Unity.
		/// </summary>
		public static void EndArea() { }

		public static void Label(string text, params GUILayoutOption[] options) { Label(text, GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) {
			// Every label takes the full area width and a fixed 22-pixel row, whatever its text or
			// style, and the layout options are ignored, while Unity measures the content to size
			// it.
			GUI.Label(new Rect(area.x, siguienteY, area.width, 22f), text, style);
			siguienteY += 22f;
		}
	}

	public enum KeyCode {
		Escape = 27, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		E = 101, Q = 113, R = 114, W = 119
	}

	public static partial class Input {
		public static bool GetKeyDown(KeyCode key) { return Engine.teclas.Contains(key); }
	}
}
