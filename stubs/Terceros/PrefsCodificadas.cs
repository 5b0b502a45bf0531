// Stand-in helper shared by the ObscuredPrefs and EncryptedPlayerPrefs stand-ins: they keep their
// values in the engine's PlayerPrefs, key and value stored encoded (XOR with a byte string each
// stand-in defines, written as hex), never as plain text.
using System;
using System.Text;
using UnityEngine;

internal static class PrefsCodificadas {
	static string Codificar(string texto, byte[] clave) {
		byte[] datos = Encoding.UTF8.GetBytes(texto);
		for (int i = 0; i < datos.Length; i++) {
			datos[i] ^= clave[i % clave.Length];
		}
		return Convert.ToHexString(datos);
	}

	static string Decodificar(string codigo, byte[] clave) {
		byte[] datos = Convert.FromHexString(codigo);
		for (int i = 0; i < datos.Length; i++) {
			datos[i] ^= clave[i % clave.Length];
		}
		return Encoding.UTF8.GetString(datos);
	}

	internal static void Guardar(string key, string valor, byte[] clave) {
		PlayerPrefs.SetString(Codificar(key, clave), Codificar(valor, clave));
	}

	/// <summary>The stored value, or null when the key was never stored.</summary>
	internal static string Leer(string key, byte[] clave) {
		string codigoKey = Codificar(key, clave);
		if (!PlayerPrefs.HasKey(codigoKey)) {
			return null;
		}
		return Decodificar(PlayerPrefs.GetString(codigoKey), clave);
	}
}
