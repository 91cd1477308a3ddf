// Stand-in for the Unity engine: vectors, rotations, colours, rects, Mathf and Random, with only the
// members the game's scripts (and this stand-in) use. Not Unity's code.
using System;

#pragma warning disable 660, 661
namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public Vector2 normalized {
			get {
				float _m = (float)Math.Sqrt(x * x + y * y);
				return _m > 1e-5f ? new Vector2(x / _m, y / _m) : new Vector2();
			}
		}

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	}

	/// <summary>== holds within a small epsilon, as in the engine.</summary>
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		/// <summary>
		/// Any index other than 0 or 1 gives z in this stub, unlike Unity, which throws
		/// IndexOutOfRangeException.
		/// </summary>
		public float this[int index] { get { return index == 0 ? x : index == 1 ? y : z; } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized {
			get {
				float _m = magnitude;
				return _m > 1e-5f ? this / _m : zero;
			}
		}

		public void Normalize() { this = normalized; }

		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0, 1); }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			var _d = target - current;
			float _m = _d.magnitude;
			return _m <= maxDistanceDelta || _m == 0 ? target : current + _d / _m * maxDistanceDelta;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { var _d = a - b; return _d.x * _d.x + _d.y * _d.y + _d.z * _d.z < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	/// <summary>Euler angles in degrees, applied z, then x, then y.</summary>
	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion Euler(float x, float y, float z) {
			return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
		}

		static Quaternion Axis(float ax, float ay, float az, float degrees) {
			double _h = degrees * Mathf.Deg2Rad / 2;
			float _s = (float)Math.Sin(_h);
			return new Quaternion(ax * _s, ay * _s, az * _s, (float)Math.Cos(_h));
		}

		public Vector3 eulerAngles {
			get {
				double _sx = Math.Max(-1, Math.Min(1, 2 * (w * x - y * z)));
				double _ax = Math.Asin(_sx);
				double _ay = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				double _az = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(_ax), Degrees(_ay), Degrees(_az));
			}
		}

		static float Degrees(double radians) {
			float _d = (float)(radians * Mathf.Rad2Deg) % 360;
			return _d < 0 ? _d + 360 : Math.Abs(_d);
		}

		/// <summary>Turns forward to z and up as near to y as it can be.</summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			var _z = forward.normalized;
			var _x = Vector3.Cross(upwards, _z).normalized;
			var _y = Vector3.Cross(_z, _x);
			float _trace = _x.x + _y.y + _z.z;
			if(_trace > 0) {
				float _s = (float)Math.Sqrt(_trace + 1) * 2;
				return new Quaternion((_y.z - _z.y) / _s, (_z.x - _x.z) / _s, (_x.y - _y.x) / _s, _s / 4);
			}
			if(_x.x > _y.y && _x.x > _z.z) {
				float _s = (float)Math.Sqrt(1 + _x.x - _y.y - _z.z) * 2;
				return new Quaternion(_s / 4, (_y.x + _x.y) / _s, (_z.x + _x.z) / _s, (_y.z - _z.y) / _s);
			}
			if(_y.y > _z.z) {
				float _s = (float)Math.Sqrt(1 + _y.y - _x.x - _z.z) * 2;
				return new Quaternion((_y.x + _x.y) / _s, _s / 4, (_z.y + _y.z) / _s, (_z.x - _x.z) / _s);
			}
			// A zero forward vector reaches this branch with every axis zero and gives (0, 0, 0.5,
			// 0) in this stub, unlike Unity, which returns the identity.
			float _t = (float)Math.Sqrt(1 + _z.z - _x.x - _y.y) * 2;
			return new Quaternion((_z.x + _x.z) / _t, (_z.y + _y.z) / _t, _t / 4, (_x.y - _y.x) / _t);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var _u = new Vector3(q.x, q.y, q.z);
			var _t = Vector3.Cross(_u, v) * 2;
			return v + _t * q.w + Vector3.Cross(_u, _t);
		}
	}

	public static class Mathf {
		public const float Rad2Deg = 57.29578f;
		public const float Deg2Rad = 0.01745329f;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	public static class Random {
		static System.Random s_Rng = new System.Random();

		public static float value { get { return (float)s_Rng.NextDouble(); } }
		/// <summary>
		/// NextDouble never returns 1, so max is never returned in this stub, unlike Unity's float
		/// Range, which includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color Lerp(Color a, Color b, float t) {
			t = Mathf.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
	}
}
