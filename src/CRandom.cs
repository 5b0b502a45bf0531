using UnityEngine;

/// <summary>
/// The game's random numbers. Whole-number ranges also come back as float, so callers cast them:
/// (int)CRandom.Range(0, 3) gives 0, 1 or 2.
/// </summary>
public static class CRandom {

	//Devuelve un valor entre min y max
	public static float Range (float min, float max) {
		return Random.Range(min, max);
	}
}
