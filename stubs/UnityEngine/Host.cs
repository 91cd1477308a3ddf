// Stand-in for the Unity engine: the frame loop, messages, coroutines, physics and scene loading.
// Host-side calls (not Unity's; what the player and the scene files do): Host.RegisterScene,
// Host.RegisterPrefab, Host.Step, Host.MouseDown, Host.MouseUp, Host.Key, Host.SetScreen,
// Host.Reset, Host.objects, Host.quit and Host.errors; besides, new AudioClip(name, length),
// new TerrainData(width, height, size), Application.internetReachability's setter and the GUI record.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public static float frameStep = 0.02f;
		public static bool quit;
		public static List<Exception> errors = new List<Exception>();
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static List<Object> s_Doomed = new List<Object>();
		internal static List<string> s_SceneOrder = new List<string>();
		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		static HashSet<long> s_Touching = new HashSet<long>();
		static GameObject s_MouseTarget;
		internal static int s_Deferred;
		internal static bool s_BuildingPrefab;
		internal static string s_PendingLevel;
		internal static int s_Frame;
		internal static float s_Clock;

		public static IEnumerable<GameObject> objects { get { return s_Objects; } }

		public static void RegisterScene(string name, Action build) {
			s_Scenes[name] = build;
			s_SceneOrder.Add(name);
		}

		/// <summary>A prefab is built once, outside the scene; Resources.Load returns it.</summary>
		public static void RegisterPrefab(string name, Func<GameObject> build) {
			s_BuildingPrefab = true;
			try { s_Prefabs[name] = build(); }
			finally { s_BuildingPrefab = false; }
		}

		internal static GameObject Prefab(string name) {
			GameObject _go;
			return s_Prefabs.TryGetValue(name, out _go) ? _go : null;
		}

		public static void SetScreen(int width, int height) {
			Screen.width = width;
			Screen.height = height;
		}

		public static void MouseDown(Vector3 screenPoint) {
			Input.mousePosition = screenPoint;
			Input.s_Down = true;
		}

		public static void MouseUp(Vector3 screenPoint) {
			Input.mousePosition = screenPoint;
			Input.s_Up = true;
		}

		public static void Key(KeyCode key) {
			Input.s_Keys.Add(key);
		}

		/// <summary>Destroys every object and clears the engine's state, as a fresh start of the player.</summary>
		public static void Reset() {
			foreach(var _go in s_Objects.ToArray()) {
				DestroyNow(_go);
			}
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_Doomed.Clear();
			s_Scenes.Clear();
			s_SceneOrder.Clear();
			s_Prefabs.Clear();
			s_Touching.Clear();
			errors.Clear();
			PlayerPrefs.s_Ints.Clear();
			s_PendingLevel = null;
			s_MouseTarget = null;
			s_Frame = 0;
			s_Clock = 0;
			quit = false;
			Time.timeScale = 1;
			Time.s_Time = 0;
			Application.loadedLevelName = "";
			Application.internetReachability = Application.MachineReachability();
			Input.Clear();
			SetScreen(800, 600);
		}

		public static void Step(int frames = 1) {
			for(int _f = 0; _f < frames && !quit; _f++) {
				Frame();
			}
		}

		/// <summary>
		/// No FixedUpdate or LateUpdate is called here, unlike Unity; physics moves once per frame,
		/// and deltaTime is always frameStep times timeScale.
		/// </summary>
		static void Frame() {
			s_Frame++;
			s_Clock += frameStep;
			Time.deltaTime = frameStep * Time.timeScale;
			Time.s_Time += Time.deltaTime;
			Mouse();
			PhysicsStep();
			var _live = Live<MonoBehaviour>().ToArray();
			foreach(var _b in _live) {
				if(!_b.m_Started && Runs(_b)) {
					_b.m_Started = true;
					Call(_b, "Start");
				}
			}
			foreach(var _b in _live) {
				if(_b.m_Started && Runs(_b)) {
					Call(_b, "Update");
				}
			}
			foreach(var _co in s_Coroutines.ToArray()) {
				if(_co.m_Stopped || _co.m_Owner.m_Destroyed || !_co.m_Owner.m_GameObject.activeInHierarchy) {
					s_Coroutines.Remove(_co);
				}
				else if(_co.m_Frame != s_Frame && Time.s_Time + 1e-4f >= _co.m_ResumeAt) {
					Advance(_co);
				}
			}
			GUI.lastTexture = null;
			foreach(var _b in Live<MonoBehaviour>().ToArray()) {
				if(_b.m_Started && Runs(_b)) {
					GUIUtility.s_Angle = 0;
					Call(_b, "OnGUI");
				}
			}
			while(s_Doomed.Count > 0) {
				var _o = s_Doomed[0];
				s_Doomed.RemoveAt(0);
				DestroyNow(_o);
			}
			if(s_PendingLevel != null) {
				LoadLevel();
			}
			Input.Clear();
		}

		/// <summary>The components of that type on the scene's active objects.</summary>
		internal static IEnumerable<T> Live<T>() where T : Component {
			return s_Objects.Where(_go => _go.activeInHierarchy).SelectMany(_go => _go.GetComponents<T>());
		}

		static bool Runs(MonoBehaviour b) {
			return !b.m_Destroyed && b.m_Enabled && b.m_GameObject.activeInHierarchy;
		}

		static void Mouse() {
			RaycastHit _hit;
			var _cam = Camera.main;
			if(Input.s_Down && _cam != null && Physics.Raycast(_cam.ScreenPointToRay(Input.mousePosition), out _hit)) {
				s_MouseTarget = _hit.transform.gameObject;
				Send(s_MouseTarget, "OnMouseDown", null, false);
			}
			if(Input.s_Up && s_MouseTarget != null) {
				var _target = s_MouseTarget;
				s_MouseTarget = null;
				Send(_target, "OnMouseUp", null, false);
			}
		}

		static void LoadLevel() {
			string _name = s_PendingLevel;
			s_PendingLevel = null;
			foreach(var _go in s_Objects.Where(_go => _go.transform.m_Parent == null && !_go.m_Keep).ToArray()) {
				DestroyNow(_go);
			}
			int _first = s_Objects.Count;
			s_Deferred++;
			try { s_Scenes[_name](); }
			finally { s_Deferred--; }
			Application.loadedLevelName = _name;
			foreach(var _go in s_Objects.Skip(_first).Where(_go => _go.transform.m_Parent == null).ToArray()) {
				Activate(_go);
			}
		}

		/// <summary>Awake, then OnEnable, for each component of an object that became active, and its children.</summary>
		internal static void Activate(GameObject go) {
			if(s_Deferred > 0 || go.m_Prefab || !go.activeInHierarchy) {
				return;
			}
			foreach(var _c in go.m_Components.ToArray()) {
				Wake(_c);
			}
			foreach(var _t in go.transform.m_Children.ToArray()) {
				Activate(_t.gameObject);
			}
		}

		internal static void Wake(Component c) {
			if(!c.m_Awoken) {
				c.m_Awoken = true;
				Call(c, "Awake");
			}
			var _b = c as Behaviour;
			if(_b != null && _b.m_Enabled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy) {
				Switch(_b, true);
			}
		}

		/// <summary>Sends OnEnable or OnDisable when the behaviour's state changes.</summary>
		internal static void Switch(Behaviour b, bool on) {
			if(b.m_OnEnabled != on) {
				b.m_OnEnabled = on;
				Call(b, on ? "OnEnable" : "OnDisable");
			}
		}

		internal static void Deactivate(GameObject go) {
			foreach(var _b in go.m_Components.OfType<Behaviour>().ToArray()) {
				Switch(_b, false);
			}
			foreach(var _t in go.transform.m_Children.ToArray()) {
				Deactivate(_t.gameObject);
			}
		}

		static void DestroyNow(Object o) {
			if(o.m_Destroyed) {
				return;
			}
			var _go = o as GameObject;
			if(_go == null) {
				var _c = (Component)o;
				Retire(_c);
				_c.m_GameObject.m_Components.Remove(_c);
				return;
			}
			foreach(var _t in _go.transform.m_Children.ToArray()) {
				DestroyNow(_t.gameObject);
			}
			foreach(var _c in _go.m_Components.ToArray()) {
				Retire(_c);
			}
			if(_go.transform.m_Parent != null) {
				_go.transform.m_Parent.m_Children.Remove(_go.transform);
			}
			_go.m_Destroyed = true;
			s_Objects.Remove(_go);
		}

		static void Retire(Component c) {
			var _b = c as Behaviour;
			if(_b != null) {
				Switch(_b, false);
			}
			if(c.m_Awoken) {
				Call(c, "OnDestroy");
			}
			c.m_Destroyed = true;
		}

		internal static GameObject Clone(GameObject original, Transform parent) {
			var _copy = new GameObject(original.name) { tag = original.tag, m_Active = original.m_Active };
			var _t = _copy.transform;
			_t.parent = parent;
			_t.localPosition = original.transform.localPosition;
			_t.rotation = original.transform.rotation;
			_t.localScale = original.transform.localScale;
			// Only public fields are copied, by assignment, so an array such as AudioStore.store
			// is shared with the original, unlike Unity's Instantiate, which also copies
			// serialized private fields and gives the copy its own arrays.
			foreach(var _c in original.m_Components.Skip(1)) {
				var _n = (Component)Activator.CreateInstance(_c.GetType());
				foreach(var _f in _c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					_f.SetValue(_n, _f.GetValue(_c));
				}
				if(_c is Behaviour) {
					((Behaviour)_n).m_Enabled = ((Behaviour)_c).m_Enabled;
				}
				_copy.Attach(_n);
			}
			foreach(var _child in original.transform.m_Children) {
				Clone(_child.gameObject, _t);
			}
			return _copy;
		}

		internal static void Broadcast(GameObject go, string method, object arg, bool hasArg) {
			Send(go, method, arg, hasArg);
			foreach(var _t in go.transform.m_Children.ToArray()) {
				if(_t.gameObject.activeInHierarchy) {
					Broadcast(_t.gameObject, method, arg, hasArg);
				}
			}
		}

		internal static void Send(GameObject go, string method, object arg, bool hasArg) {
			foreach(var _b in go.m_Components.OfType<MonoBehaviour>().ToArray()) {
				Call(_b, method, arg, hasArg);
			}
		}

		/// <summary>Calls the method of that name whatever its access, with the argument if it takes one;
		/// one that returns IEnumerator starts as a coroutine. Exceptions are logged, as the engine does.</summary>
		internal static object Call(Component c, string method, object arg = null, bool hasArg = false) {
			var _m = Method(c.GetType(), method, arg, hasArg);
			if(_m == null) {
				return null;
			}
			object _result;
			try {
				_result = _m.Invoke(c, _m.GetParameters().Length == 1 ? new[] { arg } : null);
			}
			catch(TargetInvocationException _e) {
				Fail(_e.InnerException);
				return null;
			}
			var _routine = _result as IEnumerator;
			if(_routine == null) {
				return _result;
			}
			var _co = new Coroutine { m_Owner = (MonoBehaviour)c, m_Name = method, m_Routine = _routine, m_Frame = s_Frame };
			s_Coroutines.Add(_co);
			Advance(_co);
			return _co;
		}

		static MethodInfo Method(Type type, string name, object arg, bool hasArg) {
			string _key = type.FullName + ":" + name + ":" + hasArg + ":" + (arg == null ? "" : arg.GetType().FullName);
			MethodInfo _found;
			if(s_Methods.TryGetValue(_key, out _found)) {
				return _found;
			}
			MethodInfo _plain = null;
			for(var _t = type; _t != null && _found == null; _t = _t.BaseType) {
				foreach(var _m in _t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					var _p = _m.GetParameters();
					if(_m.Name != name) {
						continue;
					}
					if(hasArg && _p.Length == 1 && (arg == null ? !_p[0].ParameterType.IsValueType : _p[0].ParameterType.IsInstanceOfType(arg))) {
						_found = _m;
						break;
					}
					if(_p.Length == 0 && _plain == null) {
						_plain = _m;
					}
				}
			}
			return s_Methods[_key] = _found ?? _plain;
		}

		static void Advance(Coroutine co) {
			bool _more;
			try {
				_more = co.m_Routine.MoveNext();
			}
			catch(Exception _e) {
				Fail(_e);
				_more = false;
			}
			// Only WaitForSeconds delays a coroutine here; any other yielded value, a nested
			// coroutine included, resumes it on the next frame, unlike Unity, which waits for the
			// nested coroutine to finish.
			var _wait = _more ? co.m_Routine.Current as WaitForSeconds : null;
			co.m_ResumeAt = _wait == null ? 0 : Time.s_Time + _wait.m_Seconds;
			if(!_more) {
				s_Coroutines.Remove(co);
			}
		}

		static void Fail(Exception e) {
			errors.Add(e);
			Debug.Log(e.GetType().Name + ": " + e.Message);
		}

		/// <summary>Moves rigidbodies by their velocity, then sends OnTriggerEnter or OnCollisionEnter
		/// to both objects when a rigidbody's box starts to overlap another enabled collider.</summary>
		internal static void PhysicsStep() {
			// Bodies move by their velocity alone, with no gravity and no pushing apart on
			// contact, unlike Unity's rigidbodies.
			var _bodies = Live<Rigidbody>().ToArray();
			foreach(var _rb in _bodies) {
				_rb.transform.position += _rb.velocity * Time.deltaTime;
			}
			var _colliders = Physics.Colliders();
			var _now = new HashSet<long>();
			foreach(var _rb in _bodies) {
				foreach(var _a in _colliders.Where(_c => _c.m_GameObject == _rb.m_GameObject)) {
					foreach(var _b in _colliders.Where(_c => _c.m_GameObject != _rb.m_GameObject && _a.Overlaps(_c))) {
						long _key = Math.Min(_a.m_Id, _b.m_Id) * 1000000L + Math.Max(_a.m_Id, _b.m_Id);
						// Only entering is reported here: there is no OnTriggerStay,
						// OnTriggerExit, OnCollisionStay or OnCollisionExit, as Unity sends.
						if(!_now.Add(_key) || s_Touching.Contains(_key)) {
							continue;
						}
						if(_a.isTrigger || _b.isTrigger) {
							Send(_a.m_GameObject, "OnTriggerEnter", _b, true);
							Send(_b.m_GameObject, "OnTriggerEnter", _a, true);
						}
						else {
							var _other = _b.m_GameObject.GetComponent<Rigidbody>();
							var _hit = new Collision { relativeVelocity = _rb.velocity - (_other == null ? Vector3.zero : _other.velocity) };
							Send(_a.m_GameObject, "OnCollisionEnter", _hit, true);
							Send(_b.m_GameObject, "OnCollisionEnter", _hit, true);
						}
					}
				}
			}
			s_Touching = _now;
		}
	}
}
