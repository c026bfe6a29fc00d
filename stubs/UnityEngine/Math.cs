// Stand-in for the Unity engine: vectors, colours, Mathf, Random and Time, with the members that
// the game's scripts use. A frame lasts a fixed 1/30 s.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2 (float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2 (0f, 0f);
        public static Vector2 up => new Vector2 (0f, 1f);
        public static Vector2 down => new Vector2 (0f, -1f);

        public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
        public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);

        // Approximate, as Unity's.
        public static bool operator == (Vector2 a, Vector2 b) => (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) < 1e-10f;
        public static bool operator != (Vector2 a, Vector2 b) => !(a == b);

        public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0f);
        public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);

        /// <summary>
        /// Equals goes through the approximate == here, so two vectors a hair apart count as equal.
        /// Unity's Vector2.Equals compares x and y exactly, and only its == is approximate.
        /// </summary>
        public override bool Equals (object other) => other is Vector2 v && this == v;
        public override int GetHashCode () => (x, y).GetHashCode ();
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3 (float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3 (0f, 0f, 0f);
        public static Vector3 one => new Vector3 (1f, 1f, 1f);
        public static Vector3 up => new Vector3 (0f, 1f, 0f);
        public static Vector3 down => new Vector3 (0f, -1f, 0f);
        public static Vector3 left => new Vector3 (-1f, 0f, 0f);
        public static Vector3 right => new Vector3 (1f, 0f, 0f);
        public static Vector3 forward => new Vector3 (0f, 0f, 1f);

        public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

        public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color (float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color (1f, 1f, 1f, 1f);
        public static Color clear => new Color (0f, 0f, 0f, 0f);
    }

    public struct Rect
    {
        public float width;
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180f;
        public const float Rad2Deg = 180f / (float)Math.PI;

        public static float Clamp01 (float value) => Clamp (value, 0f, 1f);
        public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp (int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Min (float a, float b) => a < b ? a : b;
        public static int Min (int a, int b) => a < b ? a : b;
        public static float Min (params float[] values) => values.Length == 0 ? 0f : System.Linq.Enumerable.Min (values);
        public static float Max (float a, float b) => a > b ? a : b;
        public static int Max (int a, int b) => a > b ? a : b;
        public static float Abs (float f) => Math.Abs (f);
        public static float Atan2 (float y, float x) => (float)Math.Atan2 (y, x);
        public static float Sin (float f) => (float)Math.Sin (f);
        public static float Cos (float f) => (float)Math.Cos (f);
        public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp01 (t);
        public static int FloorToInt (float f) => (int)Math.Floor (f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random ();

        public static void InitState (int seed) => generator = new System.Random (seed);

        // The max is left out.
        public static int Range (int min, int max) => max > min ? generator.Next (min, max) : min;

        public static float value => (float)generator.NextDouble ();
    }

    public static class Time
    {
        /// <summary>
        /// This value is readonly and the same for every frame, where Unity measures deltaTime anew
        /// from each frame's real duration. Movement scaled by it therefore advances exactly 1/30
        /// of its per-second rate on each frame here.
        /// </summary>
        public static readonly float deltaTime = 1f / 30f;
    }
}
