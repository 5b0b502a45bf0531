/// <summary>
/// Kinds of toast notification. The number of each kind is also used directly
/// (GenerarNotificacion(0, ...) for the short network messages, 3 for prizes).
/// </summary>
public static class Notify {

	public enum notifyType {
		shortBottomRight,
		mediumBottomRight,
		longBottomRight,
		mediumLongBottomRight
	}
}
