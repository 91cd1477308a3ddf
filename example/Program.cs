// The player: loads a scene (default MainMenu), then reads the player's actions, one a line, and
// after each prints what the screen shows. Actions:
//   send OBJECT MESSAGE [ARG]   a button's message       show OBJECT      sets it active
//   press OBJECT, release OBJECT  mouse over its centre  key Escape
//   move/turn/push OBJECT x y z  position, euler angles, velocity   where OBJECT   wait SECONDS
// OBJECT is a tag (Car, Arch) or an object's name.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		Scenes.Register();
		Application.LoadLevel(args.Length > 0 ? args[0] : "MainMenu");
		Host.Step(2);
		Show();
		string _line;
		while(!Host.quit && (_line = Console.ReadLine()) != null) {
			var _w = _line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if(_w.Length == 0) {
				continue;
			}
			try {
				Act(_w);
			}
			catch(Exception _e) {
				Console.WriteLine(_e.Message);
				continue;
			}
			Show();
		}
	}

	static readonly string[] s_Actions = { "send", "show", "press", "release", "move", "turn", "push", "where" };

	static void Act(string[] w) {
		if(w[0] == "wait") {
			Host.Step(Math.Max(1, (int)Math.Round(Number(w[1]) / Host.frameStep)));
			return;
		}
		if(w[0] == "key") {
			Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			Host.Step();
			return;
		}
		if(Array.IndexOf(s_Actions, w[0]) < 0) {
			throw new ArgumentException("unknown action: " + w[0]);
		}
		var _go = Find(w[1]);
		switch(w[0]) {
			case "send":
				if(w.Length > 3) {
					_go.BroadcastMessage(w[2], Argument(w[3]));
				}
				else {
					_go.BroadcastMessage(w[2]);
				}
				break;
			case "show": _go.SetActive(true); break;
			case "press": Host.MouseDown(ScreenPoint(_go)); break;
			case "release": Host.MouseUp(ScreenPoint(_go)); break;
			case "move": _go.transform.position = Vector(w); break;
			case "turn": _go.transform.eulerAngles = Vector(w); break;
			case "push": _go.GetComponent<Rigidbody>().velocity = Vector(w); break;
			case "where":
				Console.WriteLine(_go.name + " at " + _go.transform.position + ", turned " + _go.transform.eulerAngles + ", scale " + _go.transform.localScale);
				return;
		}
		Host.Step();
	}

	static GameObject Find(string name) {
		var _go = GameObject.FindWithTag(name) ?? Host.objects.LastOrDefault(_o => _o.name == name);
		if(_go == null) {
			throw new ArgumentException("no object named " + name);
		}
		return _go;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static object Argument(string s) {
		int _i;
		float _f;
		if(int.TryParse(s, out _i)) {
			return _i;
		}
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _f) ? (object)_f : s;
	}

	static Vector3 Vector(string[] w) { return new Vector3(Number(w[2]), Number(w[3]), Number(w[4])); }

	/// <summary>Where the object's centre is on the screen, seen by the main (orthographic) camera.</summary>
	public static Vector3 ScreenPoint(GameObject go) {
		var _cam = Camera.main;
		var _d = go.transform.position - _cam.transform.position;
		float _h = _cam.orthographicSize, _w = _h * Screen.width / Screen.height;
		return new Vector3((_d.x / _w + 1) / 2 * Screen.width, (_d.y / _h + 1) / 2 * Screen.height, 0);
	}

	static bool Visible(GameObject go) {
		for(var _t = go.transform; _t != null; _t = _t.parent) {
			if(_t.localScale == Vector3.zero) {
				return false;
			}
		}
		return go.activeInHierarchy;
	}

	/// <summary>The loaded scene, every visible text, sprite and texture, and the compass arrow.</summary>
	static void Show() {
		Console.WriteLine("== " + Application.loadedLevelName);
		foreach(var _go in Host.objects.Where(Visible).ToArray()) {
			foreach(var _c in _go.GetComponents<Component>()) {
				string _shown = null;
				if(_c is GUIText && ((GUIText)_c).enabled) {
					_shown = ((GUIText)_c).text;
				}
				else if(_c is UILabel && ((UILabel)_c).enabled) {
					_shown = ((UILabel)_c).text;
				}
				else if(_c is UITexture && ((UITexture)_c).enabled && ((UITexture)_c).mainTexture != null) {
					_shown = "[" + ((UITexture)_c).mainTexture.name + "]";
				}
				else if(_c is SpriteRenderer && ((SpriteRenderer)_c).sprite != null) {
					_shown = "[" + ((SpriteRenderer)_c).sprite.name + "]";
				}
				if(_shown != null) {
					Console.WriteLine("  " + _go.name + ": " + _shown);
				}
			}
		}
		if(GUI.lastTexture != null) {
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  compass: {0:F0} degrees", GUI.lastAngle));
		}
	}
}
