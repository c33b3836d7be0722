// Stand-in for Unity's Random (UnityEngine): seedable xorshift128 generator with Unity's range rules.
using System;

namespace UnityEngine
{
    public static class Random
    {
        // xorshift128 state.
        private static uint s0, s1, s2, s3;
        private static int s_Seed;

        static Random()
        {
            // Unity seeds its generator differently on every run.
            InitState(Environment.TickCount ^ Guid.NewGuid().GetHashCode());
        }

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
            if ((s0 | s1 | s2 | s3) == 0u)
                s3 = 1u;
        }

        private static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // 0..1, both ends included.
        private static float NextFloatInclusive()
        {
            return (NextUInt() & 0x7FFFFFu) / 8388607f;
        }

        // Random float in 0..1 (both included).
        public static float value { get { return NextFloatInclusive(); } }

        // Float in [min, max] (both included).
        public static float Range(float min, float max)
        {
            float t = NextFloatInclusive();
            return min + (max - min) * t;
        }

        // Int in [min, max) (max excluded); min when min == max; when max < min, in (max, min].
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                long span = (long)max - min;
                return (int)(min + (long)(NextUInt() % (ulong)span));
            }
            if (min > max)
            {
                long span = (long)min - max;
                return (int)(min - (long)(NextUInt() % (ulong)span));
            }
            return min;
        }

        // Uniform point inside the circle of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, 2f * Mathf.PI);
                float radius = Mathf.Sqrt(NextFloatInclusive());
                return new Vector2(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle));
            }
        }

        // Uniform point on the sphere of radius 1.
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, 2f * Mathf.PI);
                float r = Mathf.Sqrt(Mathf.Max(0f, 1f - z * z));
                return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
            }
        }

        // Uniform point inside the sphere of radius 1.
        public static Vector3 insideUnitSphere
        {
            get
            {
                float radius = (float)Math.Pow(NextFloatInclusive(), 1.0 / 3.0);
                return onUnitSphere * radius;
            }
        }
    }
}
