// A plain stand-in for the Unity engine, which can't be had here: vectors, rotations and
// rectangles, with the engine's axes (x right, y up, z forward) and degrees.
using System;

namespace UnityEngine {
	/// <summary>
	/// A 2D point or direction.
	/// </summary>
	public struct Vector2 {
		/// <summary>The components.</summary>
		public float x, y;
		/// <summary>Makes a vector.</summary>
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		/// <summary>Takes x and y, z 0.</summary>
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	/// <summary>
	/// A 3D point or direction.
	/// </summary>
	public struct Vector3 {
		/// <summary>The components.</summary>
		public float x, y, z;
		/// <summary>Makes a vector.</summary>
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		/// <summary>Zero, one, up and forward.</summary>
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		internal static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		/// <summary>The length.</summary>
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		/// <summary>The vector of length 1 in that direction, zero for zero.</summary>
		public static Vector3 Normalize(Vector3 value) {
			float m = value.magnitude;
			return m > 1e-5f ? value * (1 / m) : zero;
		}
		internal Vector3 normalized { get { return Normalize(this); } }
		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
	}

	/// <summary>
	/// A rotation.
	/// </summary>
	public struct Quaternion {
		/// <summary>The components.</summary>
		public float x, y, z, w;
		/// <summary>Makes a quaternion.</summary>
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		/// <summary>No rotation.</summary>
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		static Quaternion AngleAxis(float angle, Vector3 axis) {
			double h = angle * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}
		/// <summary>Turns z degrees about z, then x about x, then y about y.</summary>
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		/// <summary>The Euler angles, each in 0..360.</summary>
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
				return new Vector3(Deg(Math.Asin(Math.Max(-1, Math.Min(1, -f.y)))), Deg(Math.Atan2(f.x, f.z)), Deg(Math.Atan2(r.y, u.y)));
			}
		}
		static float Deg(double rad) { return (float)((rad * 180 / Math.PI % 360 + 360) % 360); }

		/// <summary>Faces forward along the direction, up kept up.</summary>
		public static Quaternion LookRotation(Vector3 forward) {
			var n = forward.normalized;
			return Euler((float)(-Math.Asin(n.y) * 180 / Math.PI), (float)(Math.Atan2(n.x, n.z) * 180 / Math.PI), 0);
		}
		/// <summary>The shortest rotation from one direction to another.</summary>
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
			Vector3 a = fromDirection.normalized, c = Vector3.Cross(a, toDirection.normalized);
			float w = 1 + Vector3.Dot(a, toDirection.normalized);
			if (w < 1e-6f) {
				// Opposite directions: half a turn about any axis across them.
				c = Vector3.Cross(a, Math.Abs(a.x) > 0.9f ? Vector3.up : Vector3.right);
				w = 0;
			}
			return Norm(new Quaternion(c.x, c.y, c.z, w));
		}
		/// <summary>Turns from a toward b by t of the way (0..1).</summary>
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			t = Math.Max(0, Math.Min(1, t));
			float d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, s = 1;
			if (d < 0) { d = -d; s = -1; }
			float ka = 1 - t, kb = t * s;
			if (d < 0.9995f) {
				double th = Math.Acos(d), sn = Math.Sin(th);
				ka = (float)(Math.Sin((1 - t) * th) / sn);
				kb = (float)(Math.Sin(t * th) / sn) * s;
			}
			return Norm(new Quaternion(a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb));
		}
		static Quaternion Norm(Quaternion q) {
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		/// <summary>Turns by b, then by a.</summary>
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		/// <summary>Turns a vector.</summary>
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			return u * (2 * Vector3.Dot(u, v)) + v * (q.w * q.w - Vector3.Dot(u, u)) + Vector3.Cross(u, v) * (2 * q.w);
		}
	}

	/// <summary>
	/// Math functions on floats.
	/// </summary>
	public static class Mathf {
		/// <summary>The sine of an angle in radians.</summary>
		public static float Sin(float f) { return (float)Math.Sin(f); }
		/// <summary>The value held within min..max.</summary>
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
	}

	/// <summary>
	/// A rectangle: x, y, width and height.
	/// </summary>
	public struct Rect {
		/// <summary>The corner and size.</summary>
		public float x, y, width, height;
		/// <summary>Makes a rectangle.</summary>
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		/// <summary>Whether the point lies inside.</summary>
		public bool Contains(Vector3 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	/// <summary>
	/// A ray: origin and direction.
	/// </summary>
	public struct Ray {
		/// <summary>Where it starts and where it goes.</summary>
		public Vector3 origin, direction;
		/// <summary>Makes a ray.</summary>
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}
}
