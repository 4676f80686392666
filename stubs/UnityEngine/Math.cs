// A stand-in for the Unity engine: vectors, rotations and colours, handing the math on to System.Numerics.
using System;
using System.Globalization;
using Num = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);

        public float magnitude => ToNumerics().Length();
        /// <summary>
        /// Only an exactly zero vector gives zero here; Unity also returns zero for a vector too
        /// short to normalize, below about 1e-5.
        /// </summary>
        public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;

        internal Num.Vector3 ToNumerics() => new Num.Vector3(x, y, z);
        internal static Vector3 From(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.ToNumerics() + b.ToNumerics());
        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.ToNumerics() - b.ToNumerics());
        public static Vector3 operator -(Vector3 a) => From(-a.ToNumerics());
        public static Vector3 operator *(Vector3 a, float d) => From(a.ToNumerics() * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => From(a.ToNumerics() / d);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        private const float DegToRad = MathF.PI / 180f;
        private Num.Quaternion value;

        private Quaternion(Num.Quaternion value)
        {
            this.value = value;
        }

        public static Quaternion identity => new Quaternion(Num.Quaternion.Identity);

        // Turns about z, then x, then y, all in degrees.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(Num.Quaternion.CreateFromYawPitchRoll(y * DegToRad, x * DegToRad, z * DegToRad));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);
        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(Num.Vector3.Transform(v.ToNumerics(), q.value));

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(Num.Quaternion.Slerp(a.value, b.value, Math.Clamp(t, 0f, 1f)));

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float dot = MathF.Min(MathF.Abs(Num.Quaternion.Dot(from.value, to.value)), 1f);
            float angle = 2f * MathF.Acos(dot) / DegToRad;
            return angle == 0f ? to : new Quaternion(Num.Quaternion.Slerp(from.value, to.value, MathF.Min(1f, maxDegreesDelta / angle)));
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(Num.Quaternion.Inverse(q.value));

        // The turn that looks along the direction, upright.
        internal static Quaternion LookRotation(Vector3 direction)
        {
            Vector3 d = direction.normalized;
            return Euler(-MathF.Asin(d.y) / DegToRad, MathF.Atan2(d.x, d.z) / DegToRad, 0);
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws when min is greater than max, while Unity's Mathf.Clamp returns a
        /// value without throwing.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;

        /// <summary>
        /// Unity's red and green also have alpha 1; this stub's Color has no alpha.
        /// </summary>
        public static Color red => new Color { r = 1 };
        public static Color green => new Color { g = 1 };
    }

    public static class Debug
    {
        // The renderer is not rebuilt: a ray is drawn nowhere.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
