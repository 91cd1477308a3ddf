// Stand-in for the Unity engine: time, input, screen, application, preferences, resources, log and
// the immediate-mode GUI, with only the members the game's scripts call. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>deltaTime is the host's fixed frame step times timeScale.</summary>
	public static class Time {
		internal static float s_Time;
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static bool s_Down, s_Up;
		internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

		internal static void Clear() {
			s_Down = s_Up = false;
			s_Keys.Clear();
		}
	}

	public static class Screen {
		public static int width { get; internal set; } = 800;
		public static int height { get; internal set; } = 600;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		/// <summary>From the machine's network state; the setter is host-side.</summary>
		public static NetworkReachability internetReachability { get; set; } = MachineReachability();

		internal static NetworkReachability MachineReachability() {
			return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
		}

		/// <summary>Loads at the end of the frame, once however often it is called.</summary>
		public static void LoadLevel(string name) {
			if(Host.s_PendingLevel == null) {
				Host.s_PendingLevel = name;
			}
		}

		public static void LoadLevel(int index) {
			LoadLevel(Host.s_SceneOrder[index]);
		}

		public static void Quit() {
			Debug.Log("Application.Quit()");
			Host.quit = true;
		}

		public static void OpenURL(string url) {
			Debug.Log("Application.OpenURL(" + url + ")");
		}
	}

	/// <summary>In memory.</summary>
	public static class PlayerPrefs {
		internal static Dictionary<string, int> s_Ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) {
			int _v;
			return s_Ints.TryGetValue(key, out _v) ? _v : defaultValue;
		}

		public static void SetInt(string key, int value) { s_Ints[key] = value; }
		public static bool HasKey(string key) { return s_Ints.ContainsKey(key); }
	}

	public static class Resources {
		/// <summary>The prefab the host registered under that name.</summary>
		public static Object Load(string path) { return Host.Prefab(path); }

		public static void UnloadUnusedAssets() {}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>Records the last texture drawn, with its rect and the rotation in force (host-side fields).</summary>
	public static class GUI {
		public static Texture lastTexture;
		public static Rect lastRect;
		public static float lastAngle;

		public static void DrawTexture(Rect position, Texture image) {
			lastTexture = image;
			lastRect = position;
			lastAngle = GUIUtility.s_Angle;
		}
	}

	public static class GUIUtility {
		internal static float s_Angle;

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { s_Angle += angle; }
	}
}
