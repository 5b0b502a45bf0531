// Stand-in for the EncryptedPlayerPrefs community script: whole numbers kept through the engine's
// PlayerPrefs, stored encoded (see PrefsCodificadas), read back intact; 0 when never stored.
public static class EncryptedPlayerPrefs {
	// This stand-in's own byte string for the encoding.
	static readonly byte[] clave = { 0xC4, 0x19, 0x6E, 0xB2, 0x57, 0x0D, 0xF3, 0x88 };

	// Nothing in the game stores the language; a test sets it this way.
	public static void SetInt(string key, int value) {
		PrefsCodificadas.Guardar(key, value.ToString(), clave);
	}

	public static int GetInt(string key) {
		int valor;
		int.TryParse(PrefsCodificadas.Leer(key, clave), out valor);
		return valor;
	}
}
