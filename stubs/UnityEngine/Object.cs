// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and behaviours,
// with only the members the game's scripts call. Not Unity's code; the engine is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 660, 661
namespace UnityEngine {
	public class Object {
		static int s_NextId;
		internal readonly int m_Id = ++s_NextId;
		internal bool m_Destroyed;
		public string name;

		public static bool operator ==(Object a, Object b) {
			bool _anull = ReferenceEquals(a, null) || a.m_Destroyed;
			bool _bnull = ReferenceEquals(b, null) || b.m_Destroyed;
			return _anull || _bnull ? _anull && _bnull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static Object Instantiate(Object original) {
			// Only GameObjects can be copied here; a component throws InvalidCastException in this
			// stub, unlike Unity, which clones the component's object.
			var _go = (GameObject)original;
			return Instantiate(original, _go.transform.position, _go.transform.rotation);
		}

		/// <summary>Copies the object, its children and their public field values; Awake runs at once.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Host.s_Deferred++;
			GameObject _copy;
			try { _copy = Host.Clone((GameObject)original, null); }
			finally { Host.s_Deferred--; }
			_copy.name = original.name + "(Clone)";
			_copy.transform.position = position;
			_copy.transform.rotation = rotation;
			Host.Activate(_copy);
			return _copy;
		}

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if(obj != null && !Host.s_Doomed.Contains(obj)) {
				Host.s_Doomed.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			var _go = target as GameObject ?? ((Component)target).gameObject;
			_go.transform.root.gameObject.m_Keep = true;
		}
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException(string message) : base(message) {}
	}

	public sealed class GameObject : Object {
		internal List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_Prefab;
		internal bool m_Keep;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") {}

		public GameObject(string name) {
			this.name = name;
			m_Prefab = Host.s_BuildingPrefab;
			m_Components.Add(new Transform { m_GameObject = this });
			if(!m_Prefab) {
				Host.s_Objects.Add(this);
			}
		}

		public Transform transform {
			get {
				if(m_Destroyed) {
					throw new MissingReferenceException("The GameObject " + name + " has been destroyed but you are still trying to access it.");
				}
				return (Transform)m_Components[0];
			}
		}

		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy {
			get { return m_Active && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			bool _was = activeInHierarchy;
			m_Active = value;
			if(!_was && activeInHierarchy) {
				Host.Activate(this);
			}
			else if(_was && !activeInHierarchy) {
				Host.Deactivate(this);
			}
		}

		/// <summary>Awake (and OnEnable) run at once, except while a scene or a copy is being built.</summary>
		public T AddComponent<T>() where T : Component, new() {
			var _c = new T();
			Attach(_c);
			if(activeInHierarchy && Host.s_Deferred == 0 && !m_Prefab) {
				Host.Wake(_c);
			}
			return _c;
		}

		internal void Attach(Component c) {
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		public T GetComponent<T>() where T : Component {
			return m_Components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : Component {
			return m_Components.OfType<T>().ToArray();
		}

		/// <summary>This object's components and those of its active children.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			var _list = new List<T>(GetComponents<T>());
			foreach(var _child in transform.m_Children) {
				if(_child.gameObject.activeInHierarchy) {
					_list.AddRange(_child.gameObject.GetComponentsInChildren<T>());
				}
			}
			return _list.ToArray();
		}

		public void BroadcastMessage(string methodName) {
			Host.Broadcast(this, methodName, null, false);
		}

		public void BroadcastMessage(string methodName, object parameter) {
			Host.Broadcast(this, methodName, parameter, true);
		}

		public static GameObject Find(string name) {
			// Names are matched whole in this stub, unlike Unity, which walks a name containing
			// '/' as a hierarchy path.
			return Host.s_Objects.FirstOrDefault(_go => _go.name == name && _go.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) {
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Host.s_Objects.FirstOrDefault(_go => _go.tag == tag && _go.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindWithTag(tag);
		}
	}

	public class Component : Object {
		internal GameObject m_GameObject;
		internal bool m_Awoken;

		public GameObject gameObject {
			get {
				if(m_Destroyed) {
					throw new MissingReferenceException("The object of type " + GetType().Name + " has been destroyed but you are still trying to access it.");
				}
				return m_GameObject;
			}
		}

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { gameObject.BroadcastMessage(methodName, parameter); }

		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}

	/// <summary>position is the parent's position plus localPosition; rotation and scale are the object's own.</summary>
	public class Transform : Component {
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			// Parent rotation and scale are ignored in this stub, unlike Unity, where a child's
			// world position and rotation both go through its parent's transform.
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

		/// <summary>Keeps the world position, as the engine does.</summary>
		public Transform parent {
			get { return m_Parent; }
			set {
				var _pos = position;
				if(m_Parent != null) {
					m_Parent.m_Children.Remove(this);
				}
				m_Parent = value;
				if(value != null) {
					value.m_Children.Add(this);
				}
				position = _pos;
			}
		}

		public Transform Find(string name) {
			// Only direct children are matched by their whole name in this stub, unlike Unity,
			// which also accepts a '/' separated path.
			return m_Children.FirstOrDefault(_t => _t.gameObject.name == name);
		}

		public bool IsChildOf(Transform parent) {
			return this == parent || (m_Parent != null && m_Parent.IsChildOf(parent));
		}
	}

	public class Behaviour : Component {
		internal bool m_Enabled = true;
		internal bool m_OnEnabled;

		public bool enabled {
			get { return m_Enabled; }
			set {
				m_Enabled = value;
				if(!value) {
					Host.Switch(this, false);
				}
				else if(m_Awoken && m_GameObject.activeInHierarchy) {
					Host.Switch(this, true);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool m_Started;

		public Coroutine StartCoroutine(string methodName) {
			return Host.Call(this, methodName) as Coroutine;
		}

		public void StopCoroutine(string methodName) {
			foreach(var _co in Host.s_Coroutines.Where(_co => _co.m_Owner == this && _co.m_Name == methodName)) {
				_co.m_Stopped = true;
			}
		}

		public void StopAllCoroutines() {
			foreach(var _co in Host.s_Coroutines.Where(_co => _co.m_Owner == this)) {
				_co.m_Stopped = true;
			}
		}
	}

	/// <summary>A running coroutine: it resumes once a frame after Update, or when its WaitForSeconds ends.</summary>
	public sealed class Coroutine {
		internal MonoBehaviour m_Owner;
		internal string m_Name;
		internal IEnumerator m_Routine;
		internal int m_Frame;
		internal float m_ResumeAt;
		internal bool m_Stopped;
	}

	public sealed class WaitForSeconds {
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class HideInInspector : Attribute {}
}
