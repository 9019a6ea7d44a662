// Stand-in for Unity's value types: Vector2, Vector3, Quaternion, Mathf, Random, Color, Bounds, Ray, RaycastHit, LayerMask.
using System;
using Num = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp(t, 0, 1); return a + (b - a) * t; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        /// <summary>
        /// Equals uses the same tolerance as ==, a distance under 1e-5. Unity's Equals compares the
        /// three components exactly.
        /// </summary>
        public override bool Equals(object other) { return other is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }

        internal Num.Vector3 Numeric { get { return new Num.Vector3(x, y, z); } }
        internal static Vector3 From(Num.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
    }

    /// <summary>Unity's rotations: Euler angles in degrees, applied z, then x, then y.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return From(Num.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
                float pitch = (float)Math.Asin(Mathf.Clamp(-f.y, -1, 1));
                float yaw = (float)Math.Atan2(f.x, f.z);
                float roll = (float)Math.Atan2(r.y, u.y);
                return new Vector3(Wrap(pitch * Mathf.Rad2Deg), Wrap(yaw * Mathf.Rad2Deg), Wrap(roll * Mathf.Rad2Deg));
            }
        }

        static float Wrap(float angle)
        {
            angle %= 360;
            if (angle < 0) angle += 360;
            return angle >= 360 ? 0 : angle;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            // A zero forward vector gives identity silently here, where Unity also logs that the
            // look rotation viewing vector is zero.
            if (forward.sqrMagnitude < 1e-10f) return identity;
            float yaw = (float)Math.Atan2(forward.x, forward.z);
            float pitch = (float)Math.Atan2(-forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z));
            return Euler(pitch * Mathf.Rad2Deg, yaw * Mathf.Rad2Deg, 0);
        }

        public static Quaternion Inverse(Quaternion q) { return From(Num.Quaternion.Inverse(q.Numeric)); }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return From(Num.Quaternion.Lerp(a.Numeric, b.Numeric, Mathf.Clamp(t, 0, 1)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return From(Num.Quaternion.Normalize(Num.Quaternion.Slerp(a.Numeric, b.Numeric, Mathf.Clamp(t, 0, 1))));
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Num.Quaternion.Dot(a.Numeric, b.Numeric)), 1);
            return (float)(2 * Math.Acos(dot)) * Mathf.Rad2Deg;
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            // Slerp clamps its t to between 0 and 1, so a negative maxDegreesDelta returns from
            // unchanged. Unity instead turns away from to until the rotation is exactly the
            // opposite.
            return angle <= maxDegreesDelta || angle == 0 ? to : Slerp(from, to, maxDegreesDelta / angle);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.Numeric * b.Numeric); }

        public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(Num.Vector3.Transform(v.Numeric, q.Numeric)); }

        public override string ToString() { return "(" + x.ToString("F5") + ", " + y.ToString("F5") + ", " + z.ToString("F5") + ", " + w.ToString("F5") + ")"; }

        Num.Quaternion Numeric { get { return new Num.Quaternion(x, y, z, w); } }
        static Quaternion From(Num.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = (float)(Math.PI / 180);
        public const float Rad2Deg = (float)(180 / Math.PI);

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

        /// <summary>The upper end excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1);
                return v;
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }

        public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>
        /// Unity reads layer names from the project's settings; here they are this fixed table. A
        /// name not in it gives -1, as an undefined name does in Unity.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Ground", null, "TeamA", "TeamB" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }
}
