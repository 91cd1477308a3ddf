/*
 * Counts the internet as reachable on any network state other than NotReachable, carrier or local
 * alike.
 */
using UnityEngine;

public static class ConnectionMGR {
	public static bool HasInternet {
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}
}
