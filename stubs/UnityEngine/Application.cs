// Stand-in for Unity's Application (UnityEngine): level loading from the scene builders the host registers, data paths.
namespace UnityEngine
{
    public static class Application
    {
        internal static string s_loadedLevelName = "";
        internal static int s_loadedLevel;

        public static string loadedLevelName { get { return s_loadedLevelName; } }

        public static string dataPath { get { return EngineHost.DataPath; } }
        // As on Android, which the project builds for (UNITY_ANDROID): the streaming assets lie inside the package
        // (here the folder DataPath), under assets/, and only WWW reads them.
        public static string streamingAssetsPath { get { return "jar:file://" + EngineHost.DataPath + "!/assets"; } }

        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(name, false, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            EngineHost.RequestLoad(name, true, false);
        }
    }
}
