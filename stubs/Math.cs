// Stand-in for the Unity engine's math types (UnityEngine): Vector2, Vector3, Quaternion, Color, Mathf, Random, Ray — Unity's conventions (degrees, left-handed, Euler Z then X then Y).
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) { float dx = a.x - b.x, dy = a.y - b.y; return dx * dx + dy * dy < 9.99999944E-11f; }
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized { get { float m = magnitude; return m > 1E-05f ? this / m : zero; } }
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Angle(Vector3 from, Vector3 to)
        {
            float den = (float)System.Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
            if (den < 1E-15f) return 0f;
            return (float)System.Math.Acos(Mathf.Clamp(Dot(from, to) / den, -1f, 1f)) * Mathf.Rad2Deg;
        }
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        public static Quaternion Euler(float x, float y, float z)
        {
            float hx = x * Mathf.Deg2Rad * 0.5f, hy = y * Mathf.Deg2Rad * 0.5f, hz = z * Mathf.Deg2Rad * 0.5f;
            var qx = new Quaternion(Mathf.Sin(hx), 0, 0, Mathf.Cos(hx));
            var qy = new Quaternion(0, Mathf.Sin(hy), 0, Mathf.Cos(hy));
            var qz = new Quaternion(0, 0, Mathf.Sin(hz), Mathf.Cos(hz));
            return qy * qx * qz;
        }
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float mag = axis.magnitude;
            if (mag < 1E-06f) return identity;
            float h = angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h) / mag;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(h));
        }

        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 a = from.normalized, b = to.normalized;
            if (a == Vector3.zero || b == Vector3.zero) return identity;
            float e = Vector3.Dot(a, b);
            if (e > 1f - 1E-06f) return identity;
            if (e < -1f + 1E-06f)
            {
                // opposite: half turn about an axis perpendicular to `from` (built from its smallest component, as Unity does)
                float ax = Mathf.Abs(a.x), ay = Mathf.Abs(a.y), az = Mathf.Abs(a.z);
                Vector3 t = ax < ay ? (ax < az ? Vector3.right : Vector3.forward) : (ay < az ? Vector3.up : Vector3.forward);
                return AngleAxis(180f, Vector3.Cross(a, t));
            }
            Vector3 c = Vector3.Cross(a, b);
            return new Quaternion(c.x, c.y, c.z, 1f + e).normalized;
        }

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            float mag = forward.magnitude;
            if (mag < 1E-05f) { Engine.Log("Look rotation viewing vector is zero"); return identity; }
            Vector3 zA = forward / mag, xA = Vector3.Cross(up, zA);
            float xm = xA.magnitude;
            if (xm < 1E-05f) return FromToRotation(Vector3.forward, zA);
            xA /= xm;
            return FromBasis(xA, Vector3.Cross(zA, xA), zA);
        }

        // rotation matrix with columns x, y, z -> quaternion (Unity's MatrixToQuaternion)
        static Quaternion FromBasis(Vector3 c0, Vector3 c1, Vector3 c2)
        {
            float[,] m = { { c0.x, c1.x, c2.x }, { c0.y, c1.y, c2.y }, { c0.z, c1.z, c2.z } };
            float trace = m[0, 0] + m[1, 1] + m[2, 2];
            var q = new float[4];
            if (trace > 0f)
            {
                float r = Mathf.Sqrt(trace + 1f);
                q[3] = 0.5f * r; r = 0.5f / r;
                q[0] = (m[2, 1] - m[1, 2]) * r; q[1] = (m[0, 2] - m[2, 0]) * r; q[2] = (m[1, 0] - m[0, 1]) * r;
            }
            else
            {
                int i = 0;
                if (m[1, 1] > m[0, 0]) i = 1;
                if (m[2, 2] > m[i, i]) i = 2;
                int j = (i + 1) % 3, k = (j + 1) % 3;
                float r = Mathf.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1f);
                q[i] = 0.5f * r; r = 0.5f / r;
                q[3] = (m[k, j] - m[j, k]) * r; q[j] = (m[j, i] + m[i, j]) * r; q[k] = (m[k, i] + m[i, k]) * r;
            }
            return new Quaternion(q[0], q[1], q[2], q[3]).normalized;
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float dot = Dot(a, b);
            if (dot < 0f) { dot = -dot; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            if (dot >= 0.95f) return Lerp(a, b, t);
            float ang = Mathf.Acos(dot), inv = 1f / Mathf.Sin(ang), st = Mathf.Sin(ang * t), so = Mathf.Sin(ang * (1f - t));
            return new Quaternion((a.x * so + b.x * st) * inv, (a.y * so + b.y * st) * inv, (a.z * so + b.z * st) * inv, (a.w * so + b.w * st) * inv);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            return new Quaternion(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z), a.w + t * (b.w - a.w)).normalized;
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Mathf.Min(Mathf.Abs(Dot(a, b)), 1f);
            return dot > 1f - 1E-06f ? 0f : Mathf.Acos(dot) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public Quaternion normalized
        {
            get
            {
                float mag = Mathf.Sqrt(Dot(this, this));
                return mag < Mathf.Epsilon ? identity : new Quaternion(x / mag, y / mag, z / mag, w / mag);
            }
        }

        // Unity's decomposition for the ZXY order, each angle made positive (0..360)
        public Vector3 eulerAngles
        {
            get
            {
                float x2 = x * 2, y2 = y * 2, z2 = z * 2;
                float xx = x * x2, yy = y * y2, zz = z * z2, xy = x * y2, xz = x * z2, yz = y * z2, wx = w * x2, wy = w * y2, wz = w * z2;
                float m00 = 1 - (yy + zz), m01 = xy - wz, m02 = xz + wy, m10 = xy + wz, m11 = 1 - (xx + zz), m12 = yz - wx, m22 = 1 - (xx + yy);
                float ex, ey, ez;
                if (m12 < 0.999999f)
                {
                    if (m12 > -0.999999f)
                    {
                        ex = Mathf.Asin(-m12); ey = Mathf.Atan2(m02, m22); ez = Mathf.Atan2(m10, m11);
                    }
                    else { ex = Mathf.PI * 0.5f; ey = Mathf.Atan2(m01, m00); ez = 0f; }
                }
                else { ex = -Mathf.PI * 0.5f; ey = Mathf.Atan2(-m01, m00); ez = 0f; }
                return new Vector3(MakePositive(ex), MakePositive(ey), MakePositive(ez)) * Mathf.Rad2Deg;
            }
        }
        static float MakePositive(float a)
        {
            if (a < -0.0001f) a += 2f * Mathf.PI; else if (a > 2f * Mathf.PI - 0.0001f) a -= 2f * Mathf.PI;
            return a;
        }

        public static Quaternion operator *(Quaternion l, Quaternion r) => new Quaternion(
            l.w * r.x + l.x * r.w + l.y * r.z - l.z * r.y,
            l.w * r.y + l.y * r.w + l.z * r.x - l.x * r.z,
            l.w * r.z + l.z * r.w + l.x * r.y - l.y * r.x,
            l.w * r.w - l.x * r.x - l.y * r.y - l.z * r.z);

        public static Vector3 operator *(Quaternion q, Vector3 p)
        {
            float x2 = q.x * 2, y2 = q.y * 2, z2 = q.z * 2;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2, wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * p.x + (xy - wz) * p.y + (xz + wy) * p.z,
                (xy + wz) * p.x + (1f - (xx + zz)) * p.y + (yz - wx) * p.z,
                (xz - wy) * p.x + (yz + wx) * p.y + (1f - (xx + yy)) * p.z);
        }

        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 1f - 1E-06f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
        public static Color operator *(Color p, Color q) => new Color(p.r * q.r, p.g * q.g, p.b * q.b, p.a * q.a);
        public static Color operator *(Color p, float d) => new Color(p.r * d, p.g * d, p.b * d, p.a * d);
        public static Color operator *(float d, Color p) => p * d;
        public static bool operator ==(Color p, Color q)
        {
            float dr = p.r - q.r, dg = p.g - q.g, db = p.b - q.b, da = p.a - q.a;
            return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
        }
        public static bool operator !=(Color p, Color q) => !(p == q);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;
        /// <summary>
        /// Fixed at float.Epsilon in this stub. Unity instead uses the smallest normal float on
        /// platforms that flush denormals to zero, so a test such as mag &lt; Epsilon can give a
        /// different result there than here.
        /// </summary>
        public static readonly float Epsilon = float.Epsilon;
        public static float Abs(float f) => System.Math.Abs(f);
        public static int Abs(int i) => System.Math.Abs(i);
        public static float Sin(float f) => (float)System.Math.Sin(f);
        public static float Cos(float f) => (float)System.Math.Cos(f);
        public static float Tan(float f) => (float)System.Math.Tan(f);
        public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
        public static float Acos(float f) => (float)System.Math.Acos(f);
        public static float Asin(float f) => (float)System.Math.Asin(f);
        public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
        public static float Floor(float f) => (float)System.Math.Floor(f);
        public static float Round(float f) => (float)System.Math.Round(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);
        public static float PingPong(float t, float length) { t = Repeat(t, length * 2f); return length - Abs(t - length); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        /// <summary>
        /// Seeds System.Random, so a given seed yields a different sequence from the one Unity's
        /// own generator yields for that seed. Only the ranges of value and Range match Unity, not
        /// the actual numbers drawn.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static float value => rng.Next(0, 16777217) / 16777216f;   // 0..1 inclusive
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max)
        {
            if (min < max) return min + (int)(rng.NextDouble() * ((long)max - min));
            if (min > max) return min - (int)(rng.NextDouble() * ((long)min - max));
            return min;
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), t = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(Mathf.Max(0f, 1f - z * z));
                return new Vector3(r * Mathf.Cos(t), r * Mathf.Sin(t), z);
            }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * (float)System.Math.Cbrt(value);
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        /// <summary>
        /// Read-only in this stub, unlike Unity's Ray, where origin and direction can be set after
        /// construction and a direction that is set gets normalized.
        /// </summary>
        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }
}
