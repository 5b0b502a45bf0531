/*
 * Holds the language index stored under the EncryptedPlayerPrefs key idiomaNum. traducir returns
 * the argument at that index, so traducir(a, b) returns b when idiomaNum is 1.
 */
using UnityEngine;
using System.Xml.Serialization;


public class Traductor : MonoBehaviour {
	public static int idiomaNum;
	public static int numeroIdiomas = 2;

	void Awake() 
	{
		idiomaNum = EncryptedPlayerPrefs.GetInt("idiomaNum");
	}

	public static string traducir(params string[] languageString) {
		return languageString[idiomaNum];
	}

	public static Texture2D traducir(params Texture2D[] languageTexture) {
		return languageTexture[idiomaNum];
	}

	public static void ActualizarIdiomaNum () {
		// Call this after the stored value changes, because Awake reads it only once.
		idiomaNum = EncryptedPlayerPrefs.GetInt("idiomaNum");
	}
}
