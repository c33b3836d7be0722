/*
 * Registers the loading scene Game_02_Load, a placeholder audio clip for every sound name and the
 * city's bundles under the streaming assets path. Music clips are 60 seconds and effects 1 second;
 * an effect entry ending in *N expands to N numbered clips. BuildLoading copies LoadingOneLevel
 * into the Loading component when the scene is built, so the flag has to be set before that level
 * loads.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Game_02_Load's Loading takes the one-level path (levels from StreamingAssets bundles) when this is set.
    /// </summary>
    public static bool LoadingOneLevel;

    // Clip names under Sounds/SoundData/ with their lengths in seconds; name*N stands for name_1 .. name_N.
    static readonly string[] Music = { "bgm_city", "m_idle_1", "m_idle_2", "m_idle_3", "m_battle", "m_battle_retreat" };
    static readonly string[] Effects = { "sfx_click", "sfx_map_select_volcano", "sfx_map_select_island",
        "sfx_hero_skill_1_sergeant_palis_impact", "sfx_hero_skill_1_sergeant_palis_attack",
        "sfx_hero_skill_1_colonel_andrew_impact", "sfx_hero_skill_1_colonel_andrew_attack",
        "sfx_bat_hit_miss_small*6", "sfx_bat_hit_by_hovercraft*4", "sfx_bat_hit_by_gunboat*4", "sfx_bat_gunboat_fire*6",
        "sfx_bat_destroyer_fire*4", "sfx_bat_destroyer_t2_fire*4", "sfx_bat_hovercraft_fire*6", "sfx_bat_hit_miss_big*6",
        "sfx_bat_submarine_fire*4", "sfx_bat_missile_support_explosion*4", "sfx_bat_hit_by_destroyer*4", "sfx_bat_ship_sink*3",
        "sfx_bat_hit_by_submarine*4" };

    /// <summary>
    /// The loading scene Game_02_Load, the sound clips and the one-level bundles of the city.
    /// </summary>
    static partial void RegisterLoading()
    {
        // DataPath is set to the same data folder that Boot uses for ResourceDir.
        EngineHost.DataPath = GameHost.DataDir;
        EngineHost.RegisterScene("Game_02_Load", BuildLoading);
        foreach (string name in Music)
            RegisterClip(name, 60f);
        foreach (string entry in Effects)
        {
            // For example, "sfx_bat_ship_sink*3" splits into two parts and registers
            // sfx_bat_ship_sink_1 to _3, while "sfx_click" stays one part and registers under its
            // own name.
            string[] parts = entry.Split('*');
            if (parts.Length == 1)
                RegisterClip(entry, 1f);
            // The parts.Length test keeps single-part entries from reaching int.Parse on a missing
            // count.
            for (int i = 1; parts.Length > 1 && i <= int.Parse(parts[1]); i++)
                RegisterClip(parts[0] + "_" + i, 1f);
        }
        string streaming = Application.streamingAssetsPath + "/";
        // The three city bundles are keyed by their full streaming path: the skybox material, a
        // dependencies bundle with no contents, and the Game_03_City prefab.
        AssetBundle.Register(streaming + "Game_03_City.skybox.assets", new Material("Skybox_City", "RenderFX/Skybox"));
        AssetBundle.Register(streaming + "AllDependencies.assets");
        AssetBundle.Register(streaming + "Game_03_City.prefab.assets", () => new Object[] { Prefab("Game_03_City", go => { }) });
    }

    static void RegisterClip(string name, float length)
    {
        EngineHost.RegisterResource("Sounds/SoundData/" + name, () => AudioClip.Create(name, length));
    }

    static void BuildLoading()
    {
        Make("Loading", null, go =>
        {
            Loading loading = go.AddComponent<Loading>();
            // The flag is read once, when the scene is built; changing LoadingOneLevel afterwards
            // does not reach this Loading.
            loading.IsOneLevel = LoadingOneLevel;
            loading.fovMin = 30f;
            loading.fovMax = 60f;
            loading.fovChangeTime = 1f;
            loading.loadingSeamapPrefab = Prefab("LoadingSeamap", sea => { });
            loading.loadingCamera = Make("LoadingCamera", go.transform, cam =>
            {
                cam.tag = "MainCamera";
                cam.AddComponent<Camera>();
            });
            // The loading camera is tagged MainCamera but starts inactive.
            loading.loadingCamera.SetActive(false);
        });
    }
}
