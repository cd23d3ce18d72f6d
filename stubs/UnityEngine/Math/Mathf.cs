// Stand-in for UnityEngine.Mathf: float maths helpers as the scripts call them.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Exp(float power) { return (float)Math.Exp(power); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }

        // Below min gives min, else above max gives max, so with min > max the result can leave the range.
        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            return value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        // Equal within a millionth of the larger size, or a few smallest floats near zero.
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
        }

        // Gradient noise on the unit grid, about 0.5 on grid points and within [0, 1].
        public static float PerlinNoise(float x, float y)
        {
            double fx = Math.Floor(x);
            double fy = Math.Floor(y);
            int ix = (int)((long)fx & 255);
            int iy = (int)((long)fy & 255);
            double dx = x - fx;
            double dy = y - fy;
            double u = Fade(dx);
            double v = Fade(dy);
            double n00 = Gradient(Perm[Perm[ix] + iy], dx, dy);
            double n10 = Gradient(Perm[Perm[ix + 1] + iy], dx - 1.0, dy);
            double n01 = Gradient(Perm[Perm[ix] + iy + 1], dx, dy - 1.0);
            double n11 = Gradient(Perm[Perm[ix + 1] + iy + 1], dx - 1.0, dy - 1.0);
            double nx0 = n00 + (n10 - n00) * u;
            double nx1 = n01 + (n11 - n01) * u;
            double n = nx0 + (nx1 - nx0) * v;
            // This stub clamps the result to [0, 1], while Unity documents that its noise can come
            // out slightly below 0 or above 1.
            return (float)Math.Clamp(0.5 + n * 0.5, 0.0, 1.0);
        }

        private static readonly int[] Perm = BuildPermutation();

        private static int[] BuildPermutation()
        {
            int[] table = new int[512];
            int[] order = new int[256];
            for (int i = 0; i < 256; i++)
            {
                order[i] = i;
            }
            // The gradient table is shuffled with a fixed seed, so a point gives the same value on
            // every run, but not the value Unity's own table gives there.
            System.Random shuffle = new System.Random(1337);
            for (int i = 255; i > 0; i--)
            {
                int j = shuffle.Next(i + 1);
                (order[i], order[j]) = (order[j], order[i]);
            }
            for (int i = 0; i < 512; i++)
            {
                table[i] = order[i & 255];
            }
            return table;
        }

        private static double Fade(double t)
        {
            return t * t * t * (t * (t * 6.0 - 15.0) + 10.0);
        }

        // One of eight unit-ish directions picked by the hash, dotted with the offset.
        private static double Gradient(int hash, double dx, double dy)
        {
            switch (hash & 7)
            {
                case 0: return dx + dy;
                case 1: return -dx + dy;
                case 2: return dx - dy;
                case 3: return -dx - dy;
                case 4: return dx;
                case 5: return -dx;
                case 6: return dy;
                default: return -dy;
            }
        }
    }
}
