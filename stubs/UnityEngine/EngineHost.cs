// Stand-in for the Unity player itself (UnityEngine): the host API that registers scenes and resources and runs
// frames of the player loop (Awake/OnEnable/Start/FixedUpdate/Update/coroutines/Invoke/LateUpdate/EngineUpdate/OnGUI,
// then destruction and level loads), plus the object registry behind Find and FindObjectsOfType.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        sealed class PendingLoad
        {
            public string name;
            public bool additive;
            public AsyncOperation op;
        }

        sealed class PendingDestroy
        {
            public Object obj;
            public double due;
        }

        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly List<string> s_sceneOrder = new List<string>();
        static readonly Dictionary<string, Func<Object>> s_resources = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> s_resourceCache = new Dictionary<string, Object>();
        static List<GameObject> s_objects = new List<GameObject>();
        static List<PendingLoad> s_loads = new List<PendingLoad>();
        static List<PendingDestroy> s_destroys = new List<PendingDestroy>();
        static int s_assetDepth;
        static List<GameObject> s_sceneBuild;
        static HashSet<GameObject> s_sceneBuildSet;
        static bool s_inFrame;

        public static event Action<LogType, string> LogWritten;

        /// <summary>
        /// Unity's default fixed timestep is 0.02 seconds. Here this value is also the length of
        /// every frame, because Frame advances time by exactly this much whatever real time has
        /// passed.
        /// </summary>
        public static float FixedStep { get; set; } = 1f / 30f;

        // Folder of loose resource files: Resources.Load(path) reads <ResourceDir>/<path>.txt|bytes|xml|json|rendersetting.
        public static string ResourceDir { get; set; }

        // What Application.dataPath returns (streamingAssetsPath is "jar:file://" + DataPath + "!/assets").
        public static string DataPath { get; set; } = DefaultDataPath();

        static string DefaultDataPath()
        {
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/');
        }

        // ---- host API ----

        public static void Reset()
        {
            foreach (GameObject go in s_objects)
                MarkDestroyed(go);
            foreach (Object o in s_resourceCache.Values)
            {
                if (o is GameObject)
                    MarkDestroyed((GameObject)o);
                else if (!ReferenceEquals(o, null))
                    o.m_destroyed = true;
            }
            s_objects = new List<GameObject>();
            s_loads = new List<PendingLoad>();
            s_destroys = new List<PendingDestroy>();
            s_scenes.Clear();
            s_sceneOrder.Clear();
            s_resources.Clear();
            s_resourceCache.Clear();
            s_assetDepth = 0;
            s_sceneBuild = null;
            s_sceneBuildSet = null;
            s_inFrame = false;
            CoroutineRunner.Reset();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Application.s_loadedLevelName = "";
            Application.s_loadedLevel = 0;
            FixedStep = 1f / 30f;
            ResourceDir = null;
            DataPath = DefaultDataPath();
            LogWritten = null;
            RenderHost.Reset();
        }

        /// <summary>
        /// Host API: runs build as a prefab builder, so that what it makes is an asset (not in the scene) that
        /// only Instantiate brings to life.
        /// </summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            s_assetDepth++;
            try
            {
                return build();
            }
            finally
            {
                s_assetDepth--;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components)
                c.m_destroyed = true;
            foreach (Transform child in go.transform.m_children)
                MarkDestroyed(child.gameObject);
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!s_scenes.ContainsKey(name))
                s_sceneOrder.Add(name);
            s_scenes[name] = build;
        }

        public static void RegisterResource(string path, Func<Object> build)
        {
            s_resources[path] = build;
            s_resourceCache.Remove(path);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
                Frame();
        }

        /// <summary>
        /// Unlike Unity, every frame runs FixedUpdate exactly once rather than as many times as the
        /// elapsed time calls for. It also calls OnGUI once, whereas Unity calls it once per GUI
        /// event.
        /// </summary>
        public static void Frame()
        {
            if (s_inFrame)
                throw new InvalidOperationException("EngineHost.Frame called from inside a frame");
            s_inFrame = true;
            try
            {
                // Every async load finishes here in a single step at the start of the next frame,
                // and its AsyncOperation completes in that same step. In Unity an async load runs
                // in the background and can span several frames.
                ProcessLoads(false);
                StartPass();
                CallAll("FixedUpdate");
                CoroutineRunner.RunPhase(0);
                StartPass();
                CallAll("Update");
                CoroutineRunner.RunPhase(1);
                CallAll("LateUpdate");
                EngineUpdates();
                CallAll("OnGUI");
                CoroutineRunner.RunPhase(2);
                ProcessDestroys();
                ProcessLoads(true);
                Compact();
            }
            finally
            {
                s_inFrame = false;
            }
            Time.Advance(FixedStep);
        }

        // ---- logging ----

        internal static void RaiseLog(LogType type, string message)
        {
            Action<LogType, string> handler = LogWritten;
            if (handler != null)
                handler(type, message);
        }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            if (s_assetDepth > 0)
            {
                go.m_isAsset = true;
                return;
            }
            s_objects.Add(go);
            if (s_sceneBuild != null && s_sceneBuildSet.Add(go))
                s_sceneBuild.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < s_objects.Count; i++)
            {
                GameObject go = s_objects[i];
                if (!go.m_destroyed)
                    yield return go;
            }
        }

        static GameObject[] Snapshot()
        {
            List<GameObject> list = new List<GameObject>(s_objects.Count);
            foreach (GameObject go in s_objects)
            {
                if (!go.m_destroyed)
                    list.Add(go);
            }
            return list.ToArray();
        }

        static void Compact()
        {
            s_objects.RemoveAll(go => go.m_destroyed);
        }

        // ---- lifecycle ----

        static bool Deferred(GameObject go)
        {
            return go.m_isAsset || (s_sceneBuildSet != null && s_sceneBuildSet.Contains(go));
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (go.m_isAsset)
                return;
            if (s_sceneBuild != null)
            {
                if (s_sceneBuildSet.Add(go))
                    s_sceneBuild.Add(go);
                return;
            }
            if (go.activeInHierarchy)
                Awaken(c);
        }

        // After Instantiate: Awake/OnEnable on the clone's hierarchy, unless it is a prefab part or a scene being built.
        internal static void ObjectReady(GameObject root)
        {
            if (Deferred(root) || !root.activeInHierarchy)
                return;
            ActivateTree(root);
        }

        static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                c.m_awoken = true;
                c.m_enableCalled = true;
                return;
            }
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.m_destroyed || !mb.gameObject.activeInHierarchy)
                return;
            if (mb.m_enabled && !mb.m_enableCalled)
            {
                mb.m_enableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                    return;
                if (!c.m_destroyed)
                    Awaken(c);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                    ActivateTree(child.gameObject);
            }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null)
                {
                    c.m_enableCalled = false;
                    continue;
                }
                CoroutineRunner.StopAll(mb);
                if (mb.m_enableCalled && !mb.m_destroyed)
                {
                    mb.m_enableCalled = false;
                    Messages.Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf)
                    DeactivateTree(child.gameObject);
            }
        }

        internal static void HierarchyActivityChanged(GameObject go, bool before)
        {
            if (go.m_destroyed || Deferred(go))
                return;
            bool after = go.activeInHierarchy;
            if (before == after)
                return;
            if (after)
                ActivateTree(go);
            else
                DeactivateTree(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            GameObject go = b.gameObject;
            if (go == null || b.m_destroyed || Deferred(go) || !b.m_awoken)
                return;
            MonoBehaviour mb = b as MonoBehaviour;
            if (b.m_enabled && go.activeInHierarchy && !b.m_enableCalled)
            {
                b.m_enableCalled = true;
                if (mb != null)
                    Messages.Call(mb, "OnEnable");
            }
            else if (!b.m_enabled && b.m_enableCalled)
            {
                b.m_enableCalled = false;
                if (mb != null)
                    Messages.Call(mb, "OnDisable");
            }
        }

        // ---- the frame's passes ----

        static void StartPass()
        {
            for (int round = 0; round < 16; round++)
            {
                bool any = false;
                foreach (GameObject go in Snapshot())
                {
                    if (!go.activeInHierarchy)
                        continue;
                    foreach (Component c in go.m_components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb == null || mb.m_started || !mb.m_awoken || mb.m_destroyed || !mb.m_enabled || !go.activeInHierarchy)
                            continue;
                        mb.m_started = true;
                        any = true;
                        Messages.Call(mb, "Start");
                    }
                }
                if (!any)
                    return;
            }
        }

        static void CallAll(string message)
        {
            foreach (GameObject go in Snapshot())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || !mb.m_started || mb.m_destroyed || !mb.m_enabled || !go.activeInHierarchy)
                        continue;
                    Messages.Call(mb, message);
                }
            }
        }

        static void EngineUpdates()
        {
            foreach (GameObject go in Snapshot())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c.m_destroyed || !go.activeInHierarchy)
                        continue;
                    Behaviour b = c as Behaviour;
                    if (b != null && !b.m_enabled)
                        continue;
                    try
                    {
                        c.EngineUpdate();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        // ---- destruction ----

        static bool RefusedAsset(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null && obj is Component)
                go = ((Component)obj).gameObject;
            if (go != null && go.m_isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return true;
            }
            return false;
        }

        static bool RefusedTransform(Object obj)
        {
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return true;
            }
            return false;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj == null || RefusedTransform(obj) || RefusedAsset(obj))
                return;
            PendingDestroy p = new PendingDestroy();
            p.obj = obj;
            p.due = Time.s_time + Math.Max(0f, t);
            s_destroys.Add(p);
        }

        internal static void DestroyNow(Object obj, bool allowDestroyingAssets)
        {
            if (obj == null || RefusedTransform(obj))
                return;
            if (!allowDestroyingAssets && RefusedAsset(obj))
                return;
            if (obj is GameObject)
                DestroyGameObject((GameObject)obj);
            else if (obj is Component)
                DestroyComponent((Component)obj);
            else
                obj.m_destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_destroyed || go.m_destroyPending)
                return;
            if (!go.m_isAsset && go.activeInHierarchy)
                DeactivateTree(go);
            DestroyTree(go);
            go.transform.AttachTo(null);
        }

        static void DestroyTree(GameObject go)
        {
            if (go.m_destroyed || go.m_destroyPending)
                return;
            go.m_destroyPending = true;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    CoroutineRunner.StopAll(mb);
                    if (mb.m_awoken && !mb.m_destroyed)
                        Messages.Call(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
                DestroyTree(child.gameObject);
            foreach (Component c in go.m_components)
                c.m_destroyed = true;
            go.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed)
                return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                CoroutineRunner.StopAll(mb);
                if (mb.m_enableCalled)
                {
                    mb.m_enableCalled = false;
                    Messages.Call(mb, "OnDisable");
                }
                if (mb.m_awoken)
                    Messages.Call(mb, "OnDestroy");
            }
            c.m_destroyed = true;
            if (c.gameObject != null)
                c.gameObject.m_components.Remove(c);
        }

        static void ProcessDestroys()
        {
            for (int round = 0; round < 64 && s_destroys.Count > 0; round++)
            {
                List<PendingDestroy> due = new List<PendingDestroy>();
                List<PendingDestroy> later = new List<PendingDestroy>();
                foreach (PendingDestroy p in s_destroys)
                {
                    if (Time.s_time + 1e-6 >= p.due)
                        due.Add(p);
                    else
                        later.Add(p);
                }
                if (due.Count == 0)
                    return;
                s_destroys = later;
                foreach (PendingDestroy p in due)
                    DestroyNow(p.obj, false);
            }
        }

        // ---- level loading ----

        internal static AsyncOperation RequestLoad(string name, bool additive, bool async)
        {
            if (name == null || !s_scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            PendingLoad p = new PendingLoad();
            p.name = name;
            p.additive = additive;
            p.op = async ? new AsyncOperation() : null;
            s_loads.Add(p);
            return p.op;
        }

        // At the start of a frame every pending load happens; at the end, the synchronous ones requested during it.
        static void ProcessLoads(bool syncOnly)
        {
            while (s_loads.Count > 0 && !(syncOnly && s_loads[0].op != null))
            {
                PendingLoad p = s_loads[0];
                s_loads.RemoveAt(0);
                DoLoad(p);
            }
        }

        static void DoLoad(PendingLoad p)
        {
            int index = s_sceneOrder.IndexOf(p.name);
            if (!p.additive)
            {
                foreach (GameObject go in Snapshot())
                {
                    if (go.transform.m_parent == null && !go.m_dontDestroyOnLoad)
                        DestroyGameObject(go);
                }
                Compact();
                Application.s_loadedLevelName = p.name;
                Application.s_loadedLevel = index;
                Time.s_levelLoadTime = Time.s_time;
            }
            List<GameObject> outerBuild = s_sceneBuild;
            HashSet<GameObject> outerSet = s_sceneBuildSet;
            List<GameObject> built = new List<GameObject>();
            s_sceneBuild = built;
            s_sceneBuildSet = new HashSet<GameObject>();
            try
            {
                s_scenes[p.name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_sceneBuild = outerBuild;
                s_sceneBuildSet = outerSet;
            }
            foreach (GameObject go in built)
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (go.m_destroyed || !go.activeInHierarchy)
                        break;
                    if (!c.m_destroyed)
                        Awaken(c);
                }
            }
            if (p.op != null)
                p.op.Complete();
            foreach (GameObject go in Snapshot())
                Messages.Send(go, "OnLevelWasLoaded", index, true, SendMessageOptions.DontRequireReceiver);
        }

        // ---- resources ----

        static readonly string[] s_textExtensions = { ".txt", ".bytes", ".xml", ".json", ".rendersetting" };

        /// <summary>
        /// Unity loads assets from Resources folders built into the player. Here the only assets
        /// found are builders given to RegisterResource, or loose files under ResourceDir with one
        /// of the listed extensions, and a file always comes back as a TextAsset.
        /// </summary>
        internal static Object LoadResource(string path)
        {
            if (path == null)
                return null;
            Object cached;
            if (s_resourceCache.TryGetValue(path, out cached) && !ReferenceEquals(cached, null) && !cached.m_destroyed)
                return cached;
            Func<Object> build;
            if (s_resources.TryGetValue(path, out build))
            {
                Object built = null;
                s_assetDepth++;
                try
                {
                    built = build();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    s_assetDepth--;
                }
                if (!ReferenceEquals(built, null))
                {
                    if (string.IsNullOrEmpty(built.name))
                        built.name = LastSegment(path);
                    s_resourceCache[path] = built;
                }
                return built;
            }
            if (!string.IsNullOrEmpty(ResourceDir))
            {
                foreach (string ext in s_textExtensions)
                {
                    string file = Path.Combine(ResourceDir, path + ext);
                    if (File.Exists(file))
                    {
                        TextAsset asset = new TextAsset(LastSegment(path), File.ReadAllBytes(file));
                        s_resourceCache[path] = asset;
                        return asset;
                    }
                }
            }
            return null;
        }

        static string LastSegment(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }
    }
}
