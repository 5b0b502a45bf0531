// Stand-in for Soomla Highway and Soomla's log helpers: no cloud service exists here.
using UnityEngine;

namespace Soomla.Highway {
	public static class SoomlaHighway {
		/// <summary>There is no cloud service to connect to; nothing to do.</summary>
		public static void Initialize() {
		}
	}
}

namespace Soomla {
	public static class SoomlaUtils {
		public static void LogDebug(string tag, string message) {
			Debug.Log(tag + ": " + message);
		}

		public static void LogError(string tag, string message) {
			Debug.LogError(tag + ": " + message);
		}
	}
}
