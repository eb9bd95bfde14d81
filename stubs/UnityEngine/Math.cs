// Stand-in for the Unity engine (Unity itself can't be had here): vectors, rotations, colours and
// numbers, with only the members that src/ and example/ call. System.Numerics does the maths.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 forward => new(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

        // Turns a towards b by the angle between them and moves the length from one's to the other's.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            Vector3 from = a.normalized, to = b.normalized;
            float cos = Math.Clamp(from.x * to.x + from.y * to.y + from.z * to.z, -1, 1);
            float angle = MathF.Acos(cos) * t;
            Vector3 across = (to - from * cos).normalized;
            Vector3 direction = from * MathF.Cos(angle) + across * MathF.Sin(angle);
            return direction * (a.magnitude + (b.magnitude - a.magnitude) * t);
        }

        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new(0, 0, 0, 1);

        static Quaternion From(N.Quaternion q) => new(q.X, q.Y, q.Z, q.W);
        N.Quaternion ToNumerics() => new(x, y, z, w);

        // Unity's order: z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            From(N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180));

        // Turns the z axis to forward, keeping y up.
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 z = forward.normalized;
            Vector3 x = new Vector3(z.z, 0, -z.x).normalized;
            Vector3 y = new(z.y * x.z - z.z * x.y, z.z * x.x - z.x * x.z, z.x * x.y - z.y * x.x);
            return From(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.x, x.y, x.z, 0, y.x, y.y, y.z, 0, z.x, z.y, z.z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            From(N.Quaternion.Slerp(a.ToNumerics(), b.ToNumerics(), Math.Clamp(t, 0, 1)));

        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.ToNumerics() * b.ToNumerics());

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            N.Vector3 turned = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.ToNumerics());
            return new(turned.X, turned.Y, turned.Z);
        }
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color red => new(1, 0, 0);
        public static Color green => new(0, 1, 0);
        public static Color blue => new(0, 0, 1);
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => MathF.Pow(f, p);
    }

    public static class Random
    {
        static readonly System.Random random = new();

        // The upper bound is left out.
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }
}
