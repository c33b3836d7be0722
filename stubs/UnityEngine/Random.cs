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

        // Unity 4 API: reading gives the last seed set; setting restarts the sequence.
        public static int seed
        {
            get { return s_Seed; }
            set { InitState(value); }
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

        // Uniformly distributed random rotation.
        public static Quaternion rotationUniform
        {
            get
            {
                float u1 = NextFloatInclusive();
                float u2 = Range(0f, 2f * Mathf.PI);
                float u3 = Range(0f, 2f * Mathf.PI);
                float a = Mathf.Sqrt(1f - u1);
                float b = Mathf.Sqrt(u1);
                return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
            }
        }

        public static Quaternion rotation { get { return rotationUniform; } }

        public static Color ColorHSV()
        {
            return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            float a = Mathf.Lerp(alphaMin, alphaMax, value);
            // HSV to RGB.
            float hh = (h - Mathf.Floor(h)) * 6f;
            int sector = (int)hh;
            float f = hh - sector;
            float p = v * (1f - s);
            float q = v * (1f - s * f);
            float t = v * (1f - s * (1f - f));
            switch (sector)
            {
                case 0: return new Color(v, t, p, a);
                case 1: return new Color(q, v, p, a);
                case 2: return new Color(p, v, t, a);
                case 3: return new Color(p, q, v, a);
                case 4: return new Color(t, p, v, a);
                default: return new Color(v, p, q, a);
            }
        }
    }
}
