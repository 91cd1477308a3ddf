using UnityEngine;

/// <summary>
/// The framework's log.
/// </summary>
public static class St {
	public static void Log(string _str) {
		Debug.Log(_str);
	}
}
