// Stand-in for CodeStage Anti-Cheat's ObscuredPrefs: strings and flags kept through the engine's
// PlayerPrefs, stored encoded (see PrefsCodificadas), read back intact.
namespace CodeStage.AntiCheat.ObscuredTypes {
	public static class ObscuredPrefs {
		// This stand-in's own byte string for the encoding.
		static readonly byte[] clave = { 0x3B, 0xA7, 0x52, 0xE9, 0x14, 0xC6, 0x8D, 0x71, 0x2F, 0xD0 };

		public static void SetString(string key, string value) {
			PrefsCodificadas.Guardar(key, value, clave);
		}

		public static string GetString(string key) {
			return PrefsCodificadas.Leer(key, clave) ?? string.Empty;
		}

		public static void SetBool(string key, bool value) {
			PrefsCodificadas.Guardar(key, value ? "1" : "0", clave);
		}

		public static bool GetBool(string key) {
			return PrefsCodificadas.Leer(key, clave) == "1";
		}

		public static int GetInt(string key) {
			int valor;
			int.TryParse(PrefsCodificadas.Leer(key, clave), out valor);
			return valor;
		}
	}
}
