using UnityEngine;

/// <summary>
/// Lets a rect be summed as rect.SumarRectas(otra), the same as HerramientasSistema.SumarRectas.
/// </summary>
public static class RectExtensions {

	public static Rect SumarRectas (this Rect rectaBase, Rect suma) {
		return HerramientasSistema.SumarRectas(rectaBase, suma);
	}
}
