// Stand-in for Unity's UnityEngine.Mathf and UnityEngine.Random.
using System;
using StandIns;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }

        // t is clamped to 0..1.
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
                return target;
            return current + Math.Sign(target - current) * maxDelta;
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        // Halves round to the even neighbour, as Unity's does.
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }
    }

    public static class Random
    {
        private static System.Random source = new System.Random();

        static Random()
        {
            // Each host reset swaps in a new unseeded generator. In Unity, one generator lasts the
            // session and changes its seed only through InitState or state.
            Host.RegisterReset(() => source = new System.Random());
        }

        // min included, max excluded; when max < min the result lies in (max, min].
        public static int Range(int min, int max)
        {
            if (min == max)
                return min;
            if (max > min)
                return source.Next(min, max);
            return max + 1 + source.Next(min - max);
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            const int steps = 1 << 24;
            float t = source.Next(steps + 1) / (float)steps;
            return t == 1f ? max : min + (max - min) * t;
        }
    }
}
