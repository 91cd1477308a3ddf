using UnityEngine;

public class AnalyticsBH : MonoBehaviour {
	public static void SendEvent(string _name, string _action, string _content, string _scenename) {
		#if CYRETIX_ANALYTICS
		#else
			St.Log ("AnalyticsBH - SendEvent ERROR: CYRETIX_ANALYTICS not declared!");
		#endif
	}
}
