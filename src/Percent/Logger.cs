/*
 * Writes the module's errors to Unity's error log, prefixed "Percent: ".
 */
using UnityEngine;

namespace Percent {
	public class Logger {

		internal static void error(string message) {
			Debug.LogError("Percent: " + message);
		}
	}
}
