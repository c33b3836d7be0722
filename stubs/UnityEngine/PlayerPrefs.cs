// Stand-in for Unity's PlayerPrefs (UnityEngine): kept in memory for the run, cleared by EngineHost.Reset.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        PlayerPrefs() { }

        public static void DeleteAll() { s_values.Clear(); }
    }
}
