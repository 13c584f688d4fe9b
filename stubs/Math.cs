// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Mathf, Random, Color): only what the
// scripts use. A Quaternion keeps its Euler angles; the default one is no rotation.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        /// <summary>Turns a toward b as directions and moves its length toward b's, both by the share t.</summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float lengthA = MathF.Sqrt(Dot(a, a)), lengthB = MathF.Sqrt(Dot(b, b));
            if (lengthA == 0 || lengthB == 0)
            {
                return a + (b - a) * t;
            }
            Vector3 from = a * (1 / lengthA), to = b * (1 / lengthB);
            float cos = Math.Clamp(Dot(from, to), -1, 1), angle = MathF.Acos(cos) * t;
            Vector3 side = to - from * cos;
            float sideLength = MathF.Sqrt(Dot(side, side));
            Vector3 direction = sideLength == 0 ? from : from * MathF.Cos(angle) + side * (MathF.Sin(angle) / sideLength);
            return direction * (lengthA + (lengthB - lengthA) * t);
        }
    }

    public struct Quaternion
    {
        Vector3 euler;
        public Vector3 eulerAngles => euler;
        /// <summary>
        /// Keeps the given angles wrapped into 0..360 (-90 becomes 270), whereas Unity converts to
        /// a rotation and may report another triple for it.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;
        public static float Abs(float f) => Math.Abs(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        /// <summary>
        /// This never returns maxInclusive, since NextDouble stays below 1, unlike Unity's float
        /// Range, which can; seeded sequences also differ from Unity's.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }
}
