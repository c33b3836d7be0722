// Stand-in for Unity's Application (UnityEngine): level loading from the scene builders the host registers, data paths.
namespace UnityEngine
{
    public static class Application
    {
        internal static string s_loadedLevelName = "";
        internal static int s_loadedLevel;

        public static string loadedLevelName { get { return s_loadedLevelName; } }
        public static int loadedLevel { get { return s_loadedLevel; } }
        public static int levelCount { get { return EngineHost.SceneCount; } }
        public static bool isLoadingLevel { get { return EngineHost.HasPendingLoads; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }

        public static string dataPath { get { return EngineHost.DataPath; } }
        public static string streamingAssetsPath { get { return EngineHost.DataPath + "/StreamingAssets"; } }

        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(name, false, false);
        }

        public static void LoadLevel(int index)
        {
            EngineHost.RequestLoad(EngineHost.SceneName(index), false, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            EngineHost.RequestLoad(name, true, false);
        }

        public static void LoadLevelAdditive(int index)
        {
            EngineHost.RequestLoad(EngineHost.SceneName(index), true, false);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return EngineHost.RequestLoad(name, false, true);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return EngineHost.RequestLoad(EngineHost.SceneName(index), false, true);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            return EngineHost.RequestLoad(name, true, true);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(int index)
        {
            return EngineHost.RequestLoad(EngineHost.SceneName(index), true, true);
        }
    }
}
