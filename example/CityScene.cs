/*
 * Builds the objects of the city scene and registers the prefabs and resources the city code asks
 * for. BuildCity makes each root object in turn through Make, which is given a name, a parent
 * transform or null, and an optional setup callback, and returns the new GameObject. Some objects
 * are wired to ones made earlier: RotateAxis goes into the camera script, and the Low, Normal and
 * High points go into the rig's transition script. RegisterCityContent builds nothing itself. It
 * hands each prefab to EngineHost.RegisterResource or PoolManager.AddPool, mostly as a lambda that
 * builds it.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Game_03_City: the building slots Point&lt;slot&gt; and the building base run by a LuaMono, with its inside and
    /// outside views; the camera rig CameraGroup; the hero stage, the water and the city's FTE animation.
    /// </summary>
    static void BuildCity()
    {
        Make("Game_03_City", null, go =>
        {
            Animator ani = go.AddComponent<Animator>();
            // The three events fall at 0.1, 1.5 and 2.9 seconds of the 3-second FTE_Ani state, so
            // the last one fires just before the state ends.
            ani.AddState("FTE_Ani", 3f, new UnityEngine.AnimationEvent("OnCityCameraAniStart", 0.1f),
                new UnityEngine.AnimationEvent("OnCityCameraAniMid", 1.5f), new UnityEngine.AnimationEvent("OnCityCameraAniEnd", 2.9f));
            // The Animator is left disabled here, so FTE_Ani and its events do not run as soon as
            // the scene is built.
            ani.enabled = false;
            go.AddComponent<CityCameraAni>();
        });
        // citybuildingbase_fbx is only a parent; the four Point slots below are created under its
        // transform.
        GameObject slots = Make("citybuildingbase_fbx", null);
        for (int slot = 1; slot <= 4; slot++)
        {
            Make("Point" + slot, slots.transform, go =>
            {
                // slot * 10 - 25 spaces the slots 10 apart on x, at z = 20: Point1 is at x = -15,
                // Point2 at -5, Point3 at 5 and Point4 at 15.
                go.transform.position = new Vector3(slot * 10 - 25, 0, 20);
                go.AddComponent<BoxCollider>();
                // Each slot gets the nested chain Point<slot>/BuildingPoint/Address, with Address
                // created under BuildingPoint.
                Make("Address", Make("BuildingPoint", go.transform).transform);
            });
        }
        Make("CityBuildingBase", null, go =>
        {
            Make("InsideBuilding", go.transform);
            Make("OutsideBuilding", go.transform);
            // The Lua script is attached only after InsideBuilding and OutsideBuilding exist as
            // children.
            AddScript(go, "CityBuildingBase");
        });
        // RotateAxis is made before the rig because NewCameraControlTest receives it as rotateAxis
        // below.
        GameObject axis = Make("RotateAxis", null, go => go.transform.position = new Vector3(0, 0, 30));
        Make("CameraGroup", null, go =>
        {
            Make("Main Camera", go.transform, cam =>
            {
                cam.tag = "MainCamera";
                cam.AddComponent<Camera>().fieldOfView = 40;
                cam.AddComponent<Bloom>();
            });
            Make("Camera_Outside", go.transform, cam =>
            {
                cam.transform.localPosition = new Vector3(0, 20, -20);
                cam.AddComponent<Camera>().fieldOfView = 30;
                // Camera_Outside sits 20 up and 20 back from the rig with a 30° field of view; it
                // starts disabled, so at first only Main Camera renders.
                cam.GetComponent<Camera>().enabled = false;
            });
            Make("Background Camera", go.transform, cam => cam.AddComponent<Camera>()).SetActive(false);
            Make("Background Image", go.transform, img => img.AddComponent<GUITexture>());
            // The three rig points are local offsets: CameraLow at (0, -10, 5), CameraNormal at
            // the rig origin and CameraHigh at (0, 10, -5). They are handed to NewCameraTypeTrans
            // as cameraLow, cameraNormal and cameraHigh.
            Transform low = Make("CameraLow", go.transform, p => p.transform.localPosition = new Vector3(0, -10, 5)).transform;
            Transform normal = Make("CameraNormal", go.transform).transform;
            Transform high = Make("CameraHigh", go.transform, p => p.transform.localPosition = new Vector3(0, 10, -5)).transform;
            go.AddComponent<CameraCitySetting>();
            go.AddComponent<CityCamera>();
            // After the script name, AddScript takes field-name/value pairs. Casting -1 to
            // LayerMask sets every bit, so cullingLayer covers all layers.
            AddScript(go, "NewCameraControlTest", "rotateAxis", axis, "decT", 1.0f, "cullingLayer", (LayerMask)(-1));
            AddScript(go, "NewCameraTypeTrans", "cameraLow", low, "cameraNormal", normal, "cameraHigh", high,
                "transFrom", 1, "transTo", 0, "isTrans_ing", false, "m_t", 0f, "buffbackTime", 0.5f, "buffMax", 1f);
            // The rig is placed after its children, which keep their local offsets and move with
            // it. It ends up at (0, 30, -40), pitched 35° down.
            go.transform.position = new Vector3(0, 30, -40);
            go.transform.eulerAngles = new Vector3(35, 0, 0);
        });
        Make("Water", null, go =>
        {
            go.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Water"));
            // The Sun child is rotated to (50, 30, 0) and passed to WaterSpecular as its
            // specularLight.
            go.AddComponent<WaterSpecular>().specularLight = Make("Sun", go.transform, s => s.transform.eulerAngles = new Vector3(50, 30, 0)).transform;
        });
        Make("HeroStage", null);
        Make("BackgroundSound", null, go =>
        {
            go.AddComponent<AudioSource>();
            go.AddComponent<FadingAudioSource>();
            go.AddComponent<BackgroundSoundCtrl>();
        });
        // This is the same helper that AddMapPoints calls; it only fills WorldMapMgr's number list
        // when that list is empty, so calling it from both scenes adds no duplicates.
        AddNumberPrefabs();
    }

    /// <summary>
    /// Registers the pooled hero portrait, the Building12 prefab, the build and upgrade effect
    /// prefabs, the four number markers and the hero prefabs.
    /// </summary>
    static partial void RegisterCityContent()
    {
        // The hero portrait is shown outside the city (HeroIconMgr.Init), on the map and in its battles.
        PoolManager.AddPool("HeroHead", Prefab("HeroHead", go =>
        {
            HeroHead head = go.AddComponent<HeroHead>();
            // Both portrait cameras are created as children, and their Camera components are read
            // back with GetComponent.
            head.relativeCam = Make("RelativeCam", go.transform, c => c.AddComponent<Camera>()).GetComponent<Camera>();
            head.heroCam = Make("HeroCam", go.transform, c => c.AddComponent<Camera>()).GetComponent<Camera>();
            head.heroMesh = Make("HeroMesh", go.transform, m => m.transform.localPosition = new Vector3(0, 0, 5));
            // The array is sized to match the three Head<i> children the loop creates, each with a
            // Face child that carries Animator and HeroHeadControl.
            head.heroHeads = new GameObject[3];
            for (int i = 0; i < 3; i++)
                head.heroHeads[i] = Make("Head" + i, go.transform, h => Make("Face", h.transform, f =>
                {
                    f.AddComponent<Animator>();
                    f.AddComponent<HeroHeadControl>();
                }));
        }));
        EngineHost.RegisterResource("_GameObject/Building/Building12", () => Prefab("Building12", go =>
        {
            Make("Building_Lv_Point", go.transform);
            Make("BuildingInfo", Make("Info", go.transform).transform, info => AddScript(info, "CityBuildingInfo"));
            // The model's animation, which StartAnimation plays and stops.
            Animation anim = go.AddComponent<Animation>();
            anim.playAutomatically = false;
            // The work clip is 2 seconds long and loops.
            anim.clip = AnimationClip.Create("work", 2f, WrapMode.Loop);
        }));
        // foreach gives each pass its own kind, so each registered lambda builds its own name even
        // if it runs later: BuildingUpgradeAnim_a or BuildingBuildAnim_a. The same holds for mark
        // and hero below.
        foreach (string kind in new[] { "Upgrade", "Build" })
            EngineHost.RegisterResource("_GameObject/Building/Building" + kind + "Anim_a", () => Prefab("Building" + kind + "Anim_a", go =>
            {
                go.AddComponent<ParticleSystem>();
                go.AddComponent<CityBuildingAnimController>();
                AddScript(go, "CityBuildingUpgradeAnimtorPlayer");
                Make("fbx", go.transform, fbx =>
                {
                    Animation anim = fbx.AddComponent<Animation>();
                    // Both events call OnAnimationEnd within the 1-second Start clip, at 0.05 s
                    // with OnEndEnd and at 0.95 s with OnEndStart; the receiver tells them apart
                    // only by the string parameter.
                    anim.AddClip(AnimationClip.Create("Start", 1f, new UnityEngine.AnimationEvent("OnAnimationEnd", 0.05f) { stringParameter = "OnEndEnd" },
                        new UnityEngine.AnimationEvent("OnAnimationEnd", 0.95f) { stringParameter = "OnEndStart" }), "Start");
                    anim.AddClip(AnimationClip.Create("Idle", 1f, WrapMode.Loop), "Idle");
                    fbx.AddComponent<CityBuildingUpAnimEvent>();
                });
            }));
        // The four markers are empty prefabs; only their resource paths and names matter.
        foreach (string mark in new[] { "Locked", "Unlocked", "LevelUpIcon", "RepairIcon" })
            EngineHost.RegisterResource("_GameObject/Number/" + mark, () => Prefab(mark, go => { }));
        // The hero prefabs that data/Database.xml lists in its "hero" AssetBundleInfo.
        foreach (string hero in new[] { "Hero1", "Hero2" })
            EngineHost.RegisterResource("_GameObject/Hero/" + hero, () => Prefab(hero, go =>
            {
                // HeroRandomAnimaPlayer is added next to an Animator holding a 2-second idle state
                // and a 1-second attack state.
                Animator ani = go.AddComponent<Animator>();
                ani.AddState("idle", 2f, true);
                ani.AddState("attack", 1f);
                go.AddComponent<HeroRandomAnimaPlayer>();
            }));
    }
}
