/*
 * Registers the world map scene Game_04_Map and the map prefabs it loads by path: the tile marker,
 * the cloud, two islands and the reef. BuildMap makes the hidden debug grid first, because
 * CameraControlWorld receives it, then the ocean and the camera rig. It ends by calling
 * AddMapPoints and AddMapBattle. Those are partial methods whose bodies live in PointsScene.cs and
 * BattleScene.cs, so the map's pools, number prefabs and skill table are added last.
 */
using UnityEngine;

public static partial class Scenes
{
    const string k_mapRoot = "_GameObject/Battle&Worldmap/";

    static partial void RegisterMap()
    {
        EngineHost.RegisterScene("Game_04_Map", BuildMap);
        EngineHost.RegisterResource(k_mapRoot + "Particle/TileSelected", () => Prefab("TileSelected", go =>
        {
            go.AddComponent<MeshRenderer>();
            go.AddComponent<TileSelected>();
        }));
        EngineHost.RegisterResource(k_mapRoot + "Res/Cloud", () => Prefab("Cloud", go =>
        {
            go.transform.position = new Vector3(0, 3, 0);
            // The cloud prefab starts 3 units up and drifts at a CloudMove speed of 0.002.
            go.AddComponent<CloudMove>().speed = 0.002f;
        }));
        // Each island's clickable child gets its own name: island_a, or evil_castle for the evil
        // island.
        EngineHost.RegisterResource(k_mapRoot + "Island_A", () => Prefab("Island_A", go => IslandPart(go, "island_a")));
        EngineHost.RegisterResource(k_mapRoot + "Island_Evil", () => Prefab("Island_Evil", go => IslandPart(go, "evil_castle")));
        EngineHost.RegisterResource(k_mapRoot + "Reef_A", () => Prefab("Reef_A", go => go.AddComponent<MeshRenderer>()));
    }

    /// <summary>
    /// The clickable part of an island: a collider on the Island layer with its click animation.
    /// </summary>
    static void IslandPart(GameObject island, string name)
    {
        GameObject part = Child(island, name);
        // The part goes on the layer named Island, so a raycast or camera filtered to that layer
        // can pick it.
        part.layer = LayerMask.NameToLayer("Island");
        part.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        part.AddComponent<Animation>();
    }

    /// <summary>
    /// Game_04_Map: the camera rig CameraGroup (its MainCamera blends between the Low and High points), the ocean
    /// sea_map with its template Tile, and the debug grid.
    /// </summary>
    static void BuildMap()
    {
        // The grid starts inactive and is handed to CameraControlWorld as its grid.
        GameObject grid = Make("Grid", null);
        grid.SetActive(false);
        Make("SeaMapConfig", null, go => go.AddComponent<SeaMapConfig>());
        Make("sea_map", null, go =>
        {
            GameObject tile = Make("Tile", go.transform, t => t.AddComponent<MeshRenderer>().sharedMaterial = new Material("sea", "Water"));
            // The template Tile stays inactive; it only reaches CreateOceanTile as oceanTile, with
            // width 5, height 5 and tileSize 4.
            tile.SetActive(false);
            CreateOceanTile ocean = go.AddComponent<CreateOceanTile>();
            ocean.width = 5;
            ocean.height = 5;
            ocean.tileSize = 4f;
            ocean.oceanTile = tile.transform;
            CameraWonder wonder = go.AddComponent<CameraWonder>();
            wonder.normal = new Color(0.1f, 0.3f, 0.6f, 1f);
            wonder.wonder = new Color(0.2f, 0.6f, 0.8f, 1f);
            wonder.center = new Color(0.3f, 0.8f, 0.9f, 1f);
            wonder.radius = 10f;
        });
        Make("CameraGroup", null, go =>
        {
            // The rig sits at y = 4, so the points end up at world heights 2 (Low, pitch 50°), 3.5
            // (Normal, 55°) and 5 (High, 60°), moving back from z = -1.6 to -4 as they rise.
            go.transform.position = new Vector3(0, 4, 0);
            Transform low = CameraPoint(go, "CameraLow", new Vector3(0, -2, -1.6f), 50);
            Transform normal = CameraPoint(go, "CameraNormal", new Vector3(0, -0.5f, -2.8f), 55);
            Transform high = CameraPoint(go, "CameraHigh", new Vector3(0, 1, -4), 60);
            // Only the High and Low points carry cameras, both disabled; MainCamera is the only
            // enabled camera in the rig.
            high.gameObject.AddComponent<Camera>().enabled = false;
            low.gameObject.AddComponent<Camera>().enabled = false;
            Make("MainCamera", go.transform, c =>
            {
                c.tag = "MainCamera";
                c.AddComponent<Camera>();
                CameraEffects(c);
            });
            CameraTypeTransWorld trans = go.AddComponent<CameraTypeTransWorld>();
            trans.CameraLow = low;
            trans.CameraNormal = normal;
            trans.CameraHigh = high;
            go.AddComponent<CameraCitySetting>();
            // CameraControlWorld is added last, after the transition script and the three points
            // are in place.
            go.AddComponent<CameraControlWorld>().grid = grid;
        });
        AddMapPoints();
        AddMapBattle();
    }

    /// <summary>
    /// Places a named point under the rig at the given local offset, pitched about x by the given
    /// angle with no yaw or roll.
    /// </summary>
    static Transform CameraPoint(GameObject rig, string name, Vector3 local, float pitch)
    {
        Transform t = Make(name, rig.transform).transform;
        t.localPosition = local;
        t.localRotation = Quaternion.Euler(pitch, 0, 0);
        return t;
    }

    // Later areas add the map's ocean points and its battles to the scene.
    static partial void AddMapPoints();
    static partial void AddMapBattle();
}
