// Stand-in for the Unity engine: the built-in components the game's scripts use (camera, physics,
// audio, text, renderers, terrain), with only the members they call. Not Unity's code.
using System;
using System.Linq;

namespace UnityEngine {
	/// <summary>Orthographic: orthographicSize is half the view's height in world units.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				var _go = GameObject.FindWithTag("MainCamera");
				return _go == null ? null : _go.GetComponent<Camera>();
			}
		}

		/// <summary>
		/// The projection here is always orthographic, unlike Unity, which uses a perspective one
		/// unless the camera is set to orthographic.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) {
			var _t = transform;
			float _h = orthographicSize;
			float _w = _h * Screen.width / Screen.height;
			var _origin = _t.position + _t.rotation * new Vector3((position.x / Screen.width * 2 - 1) * _w, (position.y / Screen.height * 2 - 1) * _h, 0);
			return new Ray(_origin, _t.forward);
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public class Collision {
		public Vector3 relativeVelocity;
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	/// <summary>An axis-aligned box: the object's position plus center, size times localScale.</summary>
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		public Vector3 center;

		/// <summary>
		/// The box here ignores the object's rotation, unlike Unity, whose box collider turns with
		/// its transform.
		/// </summary>
		void Box(out Vector3 min, out Vector3 max) {
			var _s = transform.localScale;
			var _mid = transform.position + new Vector3(center.x * _s.x, center.y * _s.y, center.z * _s.z);
			var _half = new Vector3(Math.Abs(size.x * _s.x), Math.Abs(size.y * _s.y), Math.Abs(size.z * _s.z)) * 0.5f;
			min = _mid - _half;
			max = _mid + _half;
		}

		internal bool Overlaps(BoxCollider other) {
			Vector3 _a0, _a1, _b0, _b1;
			Box(out _a0, out _a1);
			other.Box(out _b0, out _b1);
			return _a0.x <= _b1.x && _b0.x <= _a1.x && _a0.y <= _b1.y && _b0.y <= _a1.y && _a0.z <= _b1.z && _b0.z <= _a1.z;
		}

		/// <summary>
		/// A ray starting inside the box hits it at distance 0 here, unlike Unity, whose raycasts
		/// miss colliders that contain the ray's origin.
		/// </summary>
		internal bool Hit(Ray ray, out float distance) {
			Vector3 _min, _max;
			Box(out _min, out _max);
			float _near = 0, _far = float.PositiveInfinity;
			for(int _i = 0; _i < 3; _i++) {
				float _o = ray.origin[_i], _d = ray.direction[_i];
				if(Math.Abs(_d) < 1e-9f) {
					if(_o < _min[_i] || _o > _max[_i]) {
						distance = 0;
						return false;
					}
					continue;
				}
				float _t0 = (_min[_i] - _o) / _d, _t1 = (_max[_i] - _o) / _d;
				_near = Math.Max(_near, Math.Min(_t0, _t1));
				_far = Math.Min(_far, Math.Max(_t0, _t1));
			}
			distance = _near;
			return _near <= _far;
		}
	}

	/// <summary>isPlaying is true from Play (delayed or not) or PlayOneShot until the clip's length has passed.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1;
		public bool mute;
		public float panLevel = 1;
		public bool playOnAwake = true;
		float m_Until;

		public bool isPlaying { get { return Host.s_Clock < m_Until; } }

		public void Play() {
			PlayDelayed(0);
		}

		public void PlayDelayed(float delay) {
			m_Until = clip == null ? 0 : Host.s_Clock + delay + clip.length;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
			if(clip != null) {
				m_Until = Math.Max(m_Until, Host.s_Clock + clip.length);
			}
		}

		public void Stop() {
			m_Until = 0;
		}
	}

	public class AudioClip : Object {
		public float length { get; private set; }

		/// <summary>Host-side: a clip of that length, with no samples.</summary>
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class GUIText : Behaviour {
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class Sprite : Object {}

	public class Texture : Object {
		public int width;
		public int height;
	}

	/// <summary>Blank: no pixels are kept.</summary>
	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Terrain : Behaviour {
		public TerrainData terrainData;

		internal bool Height(Vector3 point, out float y) {
			var _d = terrainData;
			var _o = transform.position;
			int _w = _d.heightmapWidth, _h = _d.heightmapHeight;
			float _u = (point.x - _o.x) / _d.size.x * (_w - 1), _v = (point.z - _o.z) / _d.size.z * (_h - 1);
			y = 0;
			if(_u < 0 || _v < 0 || _u > _w - 1 || _v > _h - 1) {
				return false;
			}
			int _i = Math.Min((int)_u, _w - 2), _j = Math.Min((int)_v, _h - 2);
			float _fu = _u - _i, _fv = _v - _j;
			var _m = _d.m_Heights;
			float _near = _m[_j, _i] + (_m[_j, _i + 1] - _m[_j, _i]) * _fu;
			float _far = _m[_j + 1, _i] + (_m[_j + 1, _i + 1] - _m[_j + 1, _i]) * _fu;
			y = _o.y + (_near + (_far - _near) * _fv) * _d.size.y;
			return true;
		}
	}

	/// <summary>Heights are 0..1 of size.y, indexed [row (z), column (x)].</summary>
	public class TerrainData : Object {
		internal float[,] m_Heights;
		public Vector3 size;

		/// <summary>Host-side: a flat heightmap of width by height samples over size.</summary>
		public TerrainData(int width, int height, Vector3 size) {
			m_Heights = new float[height, width];
			this.size = size;
		}

		public int heightmapWidth { get { return m_Heights.GetLength(1); } }
		public int heightmapHeight { get { return m_Heights.GetLength(0); } }

		public float[,] GetHeights(int xBase, int yBase, int width, int height) {
			var _r = new float[height, width];
			for(int _y = 0; _y < height; _y++) {
				for(int _x = 0; _x < width; _x++) {
					_r[_y, _x] = m_Heights[yBase + _y, xBase + _x];
				}
			}
			return _r;
		}

		public void SetHeights(int xBase, int yBase, float[,] heights) {
			for(int _y = 0; _y < heights.GetLength(0); _y++) {
				for(int _x = 0; _x < heights.GetLength(1); _x++) {
					m_Heights[yBase + _y, xBase + _x] = heights[_y, _x];
				}
			}
		}
	}

	public static class Physics {
		internal static BoxCollider[] Colliders() {
			return Host.Live<BoxCollider>().Where(_c => _c.enabled).ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			return Raycast(new Ray(origin, direction), out hitInfo);
		}

		/// <summary>The nearest enabled box, or the terrain for a ray cast straight down.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
			hitInfo = new RaycastHit();
			float _best = maxDistance, _d;
			foreach(var _box in Colliders()) {
				if(_box.Hit(ray, out _d) && _d <= _best) {
					_best = _d;
					hitInfo.transform = _box.transform;
				}
			}
			if(ray.direction.x == 0 && ray.direction.z == 0 && ray.direction.y < 0) {
				// The terrain is hit here without any TerrainCollider, unlike Unity, where
				// raycasts meet only colliders.
				foreach(var _t in Host.Live<Terrain>()) {
					float _y;
					if(_t.Height(ray.origin, out _y) && ray.origin.y >= _y && ray.origin.y - _y <= _best) {
						_best = ray.origin.y - _y;
						hitInfo.transform = _t.transform;
					}
				}
			}
			if(hitInfo.transform == null) {
				return false;
			}
			hitInfo.point = ray.origin + ray.direction * _best;
			return true;
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Transform transform;
	}
}
