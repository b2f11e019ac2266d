/*
 * Stand-in for the Unity engine (not the engine itself): its vector, rotation, colour and math
 * types, with the engine's conventions (y up, z forward, Euler angles in degrees applied z, x, y).
 */
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01 (t); return a + (b - a) * t; }
		public override string ToString () { return ToString ("F1"); }
		public string ToString (string format) { return "(" + Mathf.Text (x, format) + ", " + Mathf.Text (y, format) + ", " + Mathf.Text (z, format) + ")"; }
	}

	/// <summary>
	/// Only the four fields and zero are given here, with no constructor taking values and no
	/// arithmetic, where the engine's Vector4 has both.
	/// </summary>
	public struct Vector4
	{
		public float x, y, z, w;
		public static Vector4 zero { get { return new Vector4 (); } }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			float h = angle * Mathf.Deg2Rad * 0.5f;
			Vector3 n = axis.normalized * (float)Math.Sin (h);
			return new Quaternion (n.x, n.y, n.z, (float)Math.Cos (h));
		}

		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, new Vector3 (1, 0, 0)) * AngleAxis (z, Vector3.forward);
		}

		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }

		public static Quaternion Inverse (Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion (-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public Quaternion normalized {
			get {
				float n = (float)Math.Sqrt (x * x + y * y + z * z + w * w);
				return n > 1e-6f ? new Quaternion (x / n, y / n, z / n, w / n) : identity;
			}
		}

		// The rotation that turns z toward forward and y as near to upwards as it can.
		public static Quaternion LookRotation (Vector3 forward)
		{
			Vector3 f = forward.normalized;
			// A zero forward gives identity here without a word, where the engine also logs that
			// the look rotation viewing vector is zero.
			if (f.magnitude == 0) return identity;
			Vector3 r = Vector3.Cross (Vector3.up, f);
			if (r.magnitude < 1e-5f) r = new Vector3 (1, 0, 0);
			r = r.normalized;
			Vector3 u = Vector3.Cross (f, r);
			// The columns r, u, f of the rotation matrix, turned into a quaternion.
			float trace = r.x + u.y + f.z;
			if (trace > 0) {
				float s = (float)Math.Sqrt (trace + 1) * 2;
				return new Quaternion ((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z) {
				float s = (float)Math.Sqrt (1 + r.x - u.y - f.z) * 2;
				return new Quaternion (s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z) {
				float s = (float)Math.Sqrt (1 + u.y - r.x - f.z) * 2;
				return new Quaternion ((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float s2 = (float)Math.Sqrt (1 + f.z - r.x - u.y) * 2;
			return new Quaternion ((f.x + r.z) / s2, (f.y + u.z) / s2, s2 / 4, (r.y - u.x) / s2);
		}

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			a = a.normalized;
			b = b.normalized;
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) { b = new Quaternion (-b.x, -b.y, -b.z, -b.w); dot = -dot; }
			float ka = 1 - t, kb = t;
			if (dot < 0.9995f) {
				double th = Math.Acos (dot), sn = Math.Sin (th);
				ka = (float)(Math.Sin ((1 - t) * th) / sn);
				kb = (float)(Math.Sin (t * th) / sn);
			}
			return new Quaternion (a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb).normalized;
		}

		// Euler angles in degrees, each in [0, 360), for the z, x, y order of Euler.
		public Vector3 eulerAngles {
			get {
				Quaternion q = normalized;
				float m12 = 2 * (q.y * q.z - q.x * q.w);
				float ex, ey, ez;
				if (Math.Abs (m12) < 0.99999f) {
					ex = (float)Math.Asin (-m12);
					ey = (float)Math.Atan2 (2 * (q.x * q.z + q.y * q.w), 1 - 2 * (q.x * q.x + q.y * q.y));
					ez = (float)Math.Atan2 (2 * (q.x * q.y + q.z * q.w), 1 - 2 * (q.x * q.x + q.z * q.z));
				} else {
					ex = (float)(m12 < 0 ? Math.PI / 2 : -Math.PI / 2);
					ey = (float)Math.Atan2 (-2 * (q.x * q.z - q.y * q.w), 1 - 2 * (q.y * q.y + q.z * q.z));
					ez = 0;
				}
				return new Vector3 (Mathf.Repeat (ex * Mathf.Rad2Deg, 360), Mathf.Repeat (ey * Mathf.Rad2Deg, 360), Mathf.Repeat (ez * Mathf.Rad2Deg, 360));
			}
			set { this = Euler (value); }
		}

		public override string ToString () { return ToString ("F1"); }
		public string ToString (string format) { return "(" + Mathf.Text (x, format) + ", " + Mathf.Text (y, format) + ", " + Mathf.Text (z, format) + ", " + Mathf.Text (w, format) + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f, 1); } }
		public override string ToString () { return "RGBA(" + r.ToString ("F3", CultureInfo.InvariantCulture) + ", " + g.ToString ("F3", CultureInfo.InvariantCulture) + ", " + b.ToString ("F3", CultureInfo.InvariantCulture) + ", " + a.ToString ("F3", CultureInfo.InvariantCulture) + ")"; }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Floor (float f) { return (float)Math.Floor (f); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		public static int Abs (int v) { return Math.Abs (v); }
		public static float Abs (float v) { return Math.Abs (v); }
		public static float Clamp (float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp (int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01 (float v) { return Clamp (v, 0, 1); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		/// <summary>
		/// Unlike the engine's Repeat, which clamps its result into [0, length], this returns the
		/// raw difference, so float rounding can reach length itself: t = -1e-8 with length 360
		/// floors t / length to -1 and gives -1e-8 + 360, which rounds to exactly 360 in float.
		/// </summary>
		public static float Repeat (float t, float length) { return t - (float)Math.Floor (t / length) * length; }
		internal static string Text (float f, string format) { return f.ToString (format, CultureInfo.InvariantCulture); }
	}

	public struct Ray
	{
		public Vector3 origin;
		Vector3 dir;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 direction { get { return dir; } }
		public Vector3 GetPoint (float distance) { return origin + dir * distance; }
	}
}
