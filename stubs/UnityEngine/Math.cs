// Stand-in for the Unity engine: its vector, rotation and matrix types, doing the math through
// System.Numerics.
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 operator - (Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	/// <summary>
	/// Unity's Vector3 also has an == operator that treats vectors less than about 1e-5 apart as
	/// equal; this stub defines none, so comparisons go through the struct's field-by-field Equals.
	/// </summary>
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float sqrMagnitude { get { return N.Vector3.Dot(n, n); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return From(a.n + b.n); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return From(a.n - b.n); }
		public static Vector3 operator - (Vector3 a) { return From(-a.n); }
		public static Vector3 operator * (Vector3 a, float d) { return From(a.n * d); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return From(N.Vector3.Lerp(a.n, b.n, System.Math.Clamp(t, 0, 1))); }

		public override string ToString () { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }

		internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }
		internal static Vector3 From (N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
	}

	public struct Quaternion {
		internal N.Quaternion q;

		Quaternion (N.Quaternion q) { this.q = q; }

		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) { return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(Rad(y), Rad(x), Rad(z))); }
		public static Quaternion Euler (Vector3 e) { return Euler(e.x, e.y, e.z); }

		public static Quaternion operator * (Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
		public static Vector3 operator * (Quaternion a, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.n, a.q)); }

		/// <summary>
		/// These three are internal here, while Unity's Quaternion.AngleAxis, Inverse and
		/// LookRotation are public.
		/// </summary>
		internal static Quaternion AngleAxis (float angle, Vector3 axis) { return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.n), Rad(angle))); }
		internal static Quaternion Inverse (Quaternion a) { return new Quaternion(N.Quaternion.Inverse(a.q)); }

		// Turns +z toward forward, keeping +y as near to up as it can.
		internal static Quaternion LookRotation (Vector3 forward, Vector3 up) {
			N.Vector3 f = N.Vector3.Normalize(forward.n);
			N.Vector3 r = N.Vector3.Normalize(N.Vector3.Cross(up.n, f));
			N.Vector3 u = N.Vector3.Cross(f, r);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
		}

		static float Rad (float degrees) { return degrees * (float)System.Math.PI / 180; }
	}

	// Column vectors as in Unity: a * b applies b first.
	public struct Matrix4x4 {
		N.Matrix4x4 m;

		Matrix4x4 (N.Matrix4x4 m) { this.m = m; }

		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) {
			return new Matrix4x4(N.Matrix4x4.CreateScale(s.n) * N.Matrix4x4.CreateFromQuaternion(q.q) * N.Matrix4x4.CreateTranslation(pos.n));
		}

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b) { return new Matrix4x4(b.m * a.m); }

		public Vector3 MultiplyPoint (Vector3 v) {
			N.Vector4 p = N.Vector4.Transform(new N.Vector4(v.n, 1), m);
			return Vector3.From(new N.Vector3(p.X, p.Y, p.Z) / p.W);
		}
	}
}
