/*
 * Registers the two art test scenes and an empty navmesh prefab, then builds them. Game_Art places
 * an orbiting city camera with three preset viewpoints, a tappable building, water, an island with
 * LOD and reflection, and ambient animated props. Game_ArtDebug places a debug camera and spawns
 * one pooled ship for its culling and LOD components to act on. Point and Anim are small helpers
 * for an aimed marker and a single-clip Animation, and every object goes through Make, so its
 * components are in place before it is activated.
 */
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterVisuals()
    {
        EngineHost.RegisterScene("Game_Art", BuildArt);
        EngineHost.RegisterScene("Game_ArtDebug", BuildArtDebug);
        // The build lambda adds nothing, so this prefab is a bare GameObject named
        // LoadNavMeshForArt.
        EngineHost.RegisterResource("_GameObject/LoadNavMeshForArt", () => Prefab("LoadNavMeshForArt", go => { }));
    }

    static GameObject Point(string name, Vector3 pos, Vector3 look)
    {
        // LookAt runs after the position is set, so the rotation aims from pos toward look;
        // swapping the two would aim from the origin.
        return Make(name, null, go => { go.transform.position = pos; go.transform.LookAt(look); });
    }

    static Animation Anim(GameObject go, string clip, float length, params UnityEngine.AnimationEvent[] events)
    {
        Animation anim = go.AddComponent<Animation>();
        // A clip with events plays once and any other clip loops: Firework's burst, with one event
        // at 1 second, plays once, while Plane's fly loops.
        anim.clip = AnimationClip.Create(clip, length, events.Length > 0 ? WrapMode.Once : WrapMode.Loop, events);
        return anim;
    }

    /// <summary>
    /// Game_Art: the art test scene. The art boot; the older city camera (Main Camera) orbiting CityPivot, with its
    /// low/normal/high points, a building Point012 to tap and the Selected marker; the water; the ambient animations.
    /// </summary>
    static void BuildArt()
    {
        Make("LoadGameDataForArt", null, go => go.AddComponent<LoadGameDataForArt>());
        // All three camera points share x = 10 with the pivot and aim at it, so they differ only
        // in height and distance: low is 8 up and 14 back, normal 20 and 30, high 40 and 50.
        Vector3 pivot = new Vector3(10, 0, 0);
        Transform axis = Make("CityPivot", null, go => go.transform.position = pivot).transform;
        Transform selected = Make("Selected", null).transform;
        // A 4-unit box centred at (16, 2, 6) gives a tap something to hit.
        Make("Point012", null, go => { go.transform.position = new Vector3(16, 2, 6); go.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4); });
        Transform low = Point("CameraLow", new Vector3(10, 8, -14), pivot).transform;
        Transform normal = Point("CameraNormal", new Vector3(10, 20, -30), pivot).transform;
        Transform high = Point("CameraHigh", new Vector3(10, 40, -50), pivot).transform;
        Make("Main Camera", null, go =>
        {
            go.tag = "MainCamera";
            // The camera starts as a copy of CameraNormal's pose, so it opens at the normal view.
            go.transform.position = normal.position;
            go.transform.rotation = normal.rotation;
            go.AddComponent<Camera>().fieldOfView = 40;
            CameraControlTest city = go.AddComponent<CameraControlTest>();
            // ~0 sets every bit, so this culling layer mask covers all layers.
            city.cullingLayer = ~0;
            city.rotateAxis = axis;
            city.selected = selected;
            city.decT = 1;
            CameraTypeTrans trans = go.AddComponent<CameraTypeTrans>();
            trans.CameraLow = low;
            trans.CameraNormal = normal;
            trans.CameraHigh = high;
        });

        Make("Sea", null, go => { go.AddComponent<WaterBase>(); go.AddComponent<Displace>(); });
        Make("SeaGerstner", null, go => { go.AddComponent<WaterBase>(); go.AddComponent<GerstnerDisplace>(); });
        Make("Island", null, go =>
        {
            Make("Rock", go.transform, rock =>
            {
                rock.AddComponent<LODGroup>();
                // LOD0 and LOD2 are the renderer children under the LODGroup.
                Make("Rock_LOD0", rock.transform, m => m.AddComponent<MeshRenderer>());
                Make("Rock_LOD2", rock.transform, m => m.AddComponent<MeshRenderer>());
            });
            go.AddComponent<ObjectReflection>();
        });
        Make("CitySeaWave", null, go =>
        {
            Make("Main", go.transform, m => m.AddComponent<MeshRenderer>().sharedMaterial = new Material("sea_wave", "Custom/SeaWave"));
            go.AddComponent<CitySeaWave>();
        });

        Make("Cloud", null, go => go.AddComponent<CloudMove>().speed = 0.1f);
        Make("Plane", null, go => { Anim(go, "fly", 4); go.AddComponent<RandomAnimation>(); });
        Make("Seagull", null, go => { go.AddComponent<Animator>().AddState("glide", 3, true); go.AddComponent<RandomAnimation>(); });
        Make("Flag", null, go => { Anim(go, "wave", 4); go.AddComponent<AnimationController>().animName = "wave"; });
        Make("Firework", null, go => { Anim(go, "burst", 1, new UnityEngine.AnimationEvent("Event", 1)); go.AddComponent<AnimationEvent>(); });
        Make("Boat", null, go => go.AddComponent<AnimationComponent>().m_anim = Anim(go, "rock", 2));
        // The Animator is added to the same object and assigned to base_control in one expression.
        Make("Base", null, go => go.AddComponent<BaseAnimalControl>().base_control = go.AddComponent<Animator>());
    }

    /// <summary>
    /// Game_ArtDebug: the debug camera (DebugCamera, the main camera here) with its look target and rotate axis,
    /// culling and LOD of a pooled ship.
    /// </summary>
    static void BuildArtDebug()
    {
        Transform lookPos = Make("LookPos", null).transform;
        // The rotate axis stands 10 units ahead of the origin that the camera looks at.
        Transform rotateAxis = Make("RotateAxis", null, go => go.transform.position = new Vector3(0, 0, 10)).transform;
        Make("DebugCamera", null, go =>
        {
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0, 30, -20);
            go.transform.LookAt(Vector3.zero);
            go.AddComponent<Camera>();
            CameraControl debug = go.AddComponent<CameraControl>();
            debug.lookPos = lookPos;
            debug.rotateAxis = rotateAxis;
            // Unlike the art camera's all-layers mask, this one covers only the Default and Water
            // layers.
            go.AddComponent<CameraCulling>().cullingLayer = LayerMask.GetMask("Default", "Water");
            go.AddComponent<CameraLOD>();
        });
        PoolManager.AddPool("ArtShip", Prefab("ArtShip", go =>
        {
            go.AddComponent<LodControl>();
            go.AddComponent<LODGroup>();
        }));
        // Spawn uses the pool name just registered, so AddPool must come first.
        PoolManager.Spawn("ArtShip");
    }
}
