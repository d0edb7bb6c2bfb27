// Stand-in for the Unity engine's math types (UnityEngine): vectors, rotations about z, colours,
// Mathf and Random. Plain C#, with only the members that the game and the host call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        internal float this[int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        // Returns the target itself once it is within the step.
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 way = target - current;
            float distance = way.magnitude;
            if (distance <= maxDistanceDelta || distance == 0) return target;
            return current + way * (maxDistanceDelta / distance);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
    }

    // Rotations about z only, the one axis the scripts turn things on; x and y are dropped.
    public struct Quaternion
    {
        readonly float angle;

        Quaternion(float angle)
        {
            this.angle = angle;
        }

        public static Quaternion identity { get { return new Quaternion(0); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion(z); }
        public static Quaternion Euler(Vector3 euler) { return new Quaternion(euler.z); }
        public Vector3 eulerAngles { get { return new Vector3(0, 0, (angle % 360 + 360) % 360); } }
        internal Quaternion inverse { get { return new Quaternion(-angle); } }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.angle + b.angle); }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = q.angle * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);

        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // The upper bound is excluded.
        public static int Range(int min, int max) { return generator.Next(min, max); }
        /// <summary>
        /// The upper bound is never returned here, since NextDouble stays below 1, unlike Unity,
        /// whose float Range can return max as well.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
    }
}
