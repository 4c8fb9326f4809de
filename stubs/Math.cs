// Stand-in for Unity's math types (Vector3, Vector2, Quaternion, Color, Mathf, Random), with
// System.Numerics doing the quaternion arithmetic.
using System;
using N = System.Numerics;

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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        // Lands exactly on the target once it is within reach.
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float distance = d.magnitude;
            return distance <= maxDistanceDelta || distance == 0 ? target : current + d / distance * maxDistanceDelta;
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        Quaternion(N.Quaternion q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        N.Quaternion Numerics => new N.Quaternion(x, y, z, w);
        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        // Unity's order: z, then x, then y, in degrees.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Inverse(q.Numerics));

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float dot = Math.Min(Math.Abs(N.Quaternion.Dot(from.Numerics, to.Numerics)), 1);
            float angle = MathF.Acos(dot) * 2 / Deg;
            return angle == 0 ? to : new Quaternion(N.Quaternion.Slerp(from.Numerics, to.Numerics, Math.Min(1, maxDegreesDelta / angle)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.Numerics * b.Numerics);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Numerics);
            return new Vector3(r.X, r.Y, r.Z);
        }

        const float Deg = MathF.PI / 180;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color blue => new Color(0, 0, 1);
        public static Color magenta => new Color(1, 0, 1);
    }

    public static class Mathf
    {
        static int[] perm = new int[512];

        static Mathf()
        {
            System.Random shuffle = new System.Random(0);
            for (int i = 0; i < 256; i++)
                perm[i] = i;
            for (int i = 255; i > 0; i--)
            {
                int j = shuffle.Next(i + 1);
                (perm[i], perm[j]) = (perm[j], perm[i]);
            }
            Array.Copy(perm, 0, perm, 256, 256);
        }

        public static int Max(int a, int b) => Math.Max(a, b);

        // Gradient noise on a lattice, about 0 to 1, 0.5 on the lattice points.
        public static float PerlinNoise(float x, float y)
        {
            // The permutation comes from a fixed seed, so the noise repeats across runs, but its
            // values differ from Unity's at the same coordinates.
            int xi = (int)MathF.Floor(x) & 255, yi = (int)MathF.Floor(y) & 255;
            float xf = x - MathF.Floor(x), yf = y - MathF.Floor(y);
            float u = Fade(xf), v = Fade(yf);
            float bottom = Lerp(Grad(perm[perm[xi] + yi], xf, yf), Grad(perm[perm[xi + 1] + yi], xf - 1, yf), u);
            float top = Lerp(Grad(perm[perm[xi] + yi + 1], xf, yf - 1), Grad(perm[perm[xi + 1] + yi + 1], xf - 1, yf - 1), u);
            return (Lerp(bottom, top, v) + 1) / 2;
        }

        static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static float Grad(int hash, float x, float y) => ((hash & 1) == 0 ? x : -x) + ((hash & 2) == 0 ? y : -y);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        // The int form leaves out max; the float form takes it in.
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}
