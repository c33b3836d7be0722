// Stand-in for Unity's RenderSettings (UnityEngine): the scene's fog, ambient light, skybox and flare values, held only.
namespace UnityEngine
{
    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static Color ambientLight { get; set; }
        public static float haloStrength { get; set; }
        public static float flareStrength { get; set; }
        public static float flareFadeSpeed { get; set; }
        public static Material skybox { get; set; }

        static RenderSettings()
        {
            Reset();
        }

        // Unity's defaults for a new scene.
        internal static void Reset()
        {
            fog = false;
            fogMode = FogMode.ExponentialSquared;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            haloStrength = 0.5f;
            flareStrength = 1f;
            flareFadeSpeed = 3f;
            skybox = null;
        }
    }
}
