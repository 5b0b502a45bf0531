// The start: plays Unity's part. Registers the scenes, loads the first one (the logo) and reads
// typed commands, one a line, from standard input (see README).
using System;
using System.Globalization;
using UnityEngine;

public static class Programa {

	public static void Main(string[] args) {
		Escenas.Registrar();
		Engine.LoadFirst("Logo");
		string linea;
		while (!Engine.quitRequested && (linea = Console.ReadLine()) != null) {
			if (!Ejecutar(linea.Trim())) break;
		}
	}

	/// <summary>Runs one typed command; false when the game should stop.</summary>
	public static bool Ejecutar(string linea) {
		if (linea.Length == 0 || linea.StartsWith("#")) return true;
		string[] p = linea.Split(new[] { ' ' }, 2);
		string resto = p.Length > 1 ? p[1] : "";
		var ci = CultureInfo.InvariantCulture;
		switch (p[0]) {
			case "frames": Engine.Frames(int.Parse(resto, ci)); break;
			case "wait": Engine.Wait(float.Parse(resto, ci)); break;
			case "click": {
				string[] xy = resto.Split(' ');
				Engine.Click(float.Parse(xy[0], ci), float.Parse(xy[1], ci));
				Engine.Frame();
				break;
			}
			case "key":
				if (!Enum.TryParse(resto, true, out KeyCode tecla) || !Enum.IsDefined(tecla)) {
					Console.WriteLine("Unknown key: " + resto);
					break;
				}
				Engine.Key(tecla);
				Engine.Frame();
				break;
			case "type":
				Engine.Type(resto);
				Engine.Frame();
				break;
			case "touch":
				if (!Engine.Touch(resto)) Console.WriteLine("No object named '" + resto + "'");
				Engine.Frame();
				break;
			case "screen":
				Console.WriteLine("---- screen (" + Application.loadedLevelName + ", t=" + Time.time.ToString("0.00", ci) + "s) ----");
				Console.WriteLine(Engine.Screen());
				Console.WriteLine("----");
				break;
			case "quit": return false;
			default: Console.WriteLine("Unknown command: " + p[0]); break;
		}
		return !Engine.quitRequested;
	}
}
