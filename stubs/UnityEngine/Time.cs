// Stand-in for Unity's Time (UnityEngine): game time that advances by EngineHost.FixedStep each frame the host runs.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static double s_realtime;
        internal static double s_levelLoadTime;
        internal static int s_frameCount;

        public static float time { get { return (float)s_time; } }

        internal static void Reset()
        {
            s_time = 0;
            s_realtime = 0;
            s_levelLoadTime = 0;
            s_frameCount = 0;
        }

        internal static void Advance(float step)
        {
            s_time += step;
            s_realtime += step;
            s_frameCount++;
        }

        public static float deltaTime { get { return EngineHost.FixedStep; } }
        /// <summary>
        /// Advances only when the host steps a frame, like game time, whereas Unity's follows the
        /// wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_realtime; } }
        public static int frameCount { get { return s_frameCount; } }
    }
}
