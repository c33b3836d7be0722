using UnityEngine;

/// <summary>
/// The builders of the scenes and prefabs that the code asks for, registered with the engine stand-in. Each holds
/// only the objects that the code looks up or that a job needs; art is a blank placeholder GameObject.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene("Game_01_test_start", BuildBoot);
        EngineHost.RegisterResource("_GameObject/LoadNavMesh", () => Prefab("LoadNavMesh", go => go.AddComponent<LoadNavMesh>()));
        EngineHost.RegisterScene("Game_03_City", BuildCity);
        RegisterLoading();
        RegisterData();
        RegisterMap();
        RegisterPoints();
        RegisterBattle();
        RegisterWeapons();
        RegisterCityContent();
        RegisterVisuals();
    }

    // Each area registers its scenes, prefabs and pools in its own file.
    static partial void RegisterLoading();
    static partial void RegisterData();
    static partial void RegisterMap();
    static partial void RegisterPoints();
    static partial void RegisterBattle();
    static partial void RegisterWeapons();
    static partial void RegisterCityContent();
    static partial void RegisterVisuals();

    /// <summary>
    /// A GameObject under parent (or at the root), made by build before it wakes.
    /// </summary>
    public static GameObject Make(string name, Transform parent, System.Action<GameObject> build = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null)
            go.transform.parent = parent;
        if (build != null)
            build(go);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// A LuaMono that runs the script class of that name with these inspector values.
    /// </summary>
    public static LuaMono AddScript(GameObject go, string scriptName, params object[] args)
    {
        LuaMono mono = go.AddComponent<LuaMono>();
        mono.m_scriptName = scriptName;
        for (int i = 0; i + 1 < args.Length; i += 2)
            mono.m_args[(string)args[i]] = args[i + 1];
        return mono;
    }

    /// <summary>
    /// A prefab: a GameObject that is not in the scene, made by build.
    /// </summary>
    public static GameObject Prefab(string name, System.Action<GameObject> build)
    {
        return EngineHost.BuildAsset(() =>
        {
            GameObject go = new GameObject(name);
            build(go);
            return go;
        });
    }

    static void BuildBoot()
    {
        new GameObject("LoadGameData").AddComponent<LoadGameData>();
    }
}
