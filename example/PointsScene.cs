/*
 * Registers the tutorial scene FTE01 with its map prefab, the city dive and transfer effects and
 * two map materials. AddMapPoints fills the map's object pools from PointPrefab<T>, which builds
 * the mesh, flag, flag point and label that every point kind shares. HeadquartersPrefab starts
 * from that shared point and passes the rest of its build to EngineHost.BuildAsset. That rest sets
 * the label and flags, loads ResourceAll_w through Resources.Load, so it depends on the
 * registration in RegisterPoints, adds the city model and calls AddHeadquarterBattle. It then
 * finds the Base that the battle code created and gives it the battle particles.
 */
using UnityEngine;

public static partial class Scenes
{
    // The battle parts of the headquarters prefab (BattleScene.cs).
    static partial void AddHeadquarterBattle(GameObject headquarter);

    const string k_map = "_GameObject/Battle&Worldmap/";

    static partial void RegisterPoints()
    {
        EngineHost.RegisterScene("FTE01", BuildTutorial);
        EngineHost.RegisterResource(k_map + "FTE/FTE", () => TutorialMapPrefab());
        EngineHost.RegisterResource(k_map + "Pve/CityDive", () => Prefab("CityDive", go =>
        {
            CityDive dive = go.AddComponent<CityDive>();
            dive.m_DiveTime = 0.5f;
            dive.m_UpTime = 1f;
            dive.m_UpFromDepth = 1f;
            dive.m_UpHeight = 0.3f;
        }));
        EngineHost.RegisterResource(k_map + "Particle/CityTransUp", () => Prefab("CityTransUp", go => go.AddComponent<CityTransUp>().cityUpParticle = Particle("CityUpParticle")));
        EngineHost.RegisterResource(k_map + "Particle/CityTransDown", () => Prefab("CityTransDown", go => go.AddComponent<CityTransDown>().cityDownParticle = Particle("CityDownParticle")));
        EngineHost.RegisterResource("Materials/Map/city_under_defense", () => new Material("city_under_defense", "Diffuse"));
        EngineHost.RegisterResource("Materials/Map/ResourceAll_w", () => new Material("ResourceAll_w", "Diffuse"));
    }

    /// <summary>
    /// The map points' pools (headquarters, resource, fort, monster, troop) and the level numbers.
    /// </summary>
    static partial void AddMapPoints()
    {
        // Each pool gets a single prefab; HeadQuarters reuses the generic point and then extends
        // it.
        PoolManager.AddPool("HeadQuarters", HeadquartersPrefab());
        PoolManager.AddPool("Resource", PointPrefab<ForDemoFakeResources>("Resource"));
        PoolManager.AddPool("Fort", PointPrefab<FortPoint>("Fort"));
        PoolManager.AddPool("Monster", PointPrefab<MonsterPoint>("Monster"));
        PoolManager.AddPool("Troop", Prefab("Troop", go => go.AddComponent<Troop>()));
        AddNumberPrefabs();
    }

    static void AddNumberPrefabs()
    {
        // Five prefabs, Number1 to Number5, are added only while the list is empty, so the city
        // and the map can both call this without doubling it.
        if (WorldMapMgr.getInstance().worldNumberPrefs.Count == 0)
            for (int i = 1; i <= 5; i++)
                WorldMapMgr.getInstance().worldNumberPrefs.Add(Prefab("Number" + i, go => { }));
    }

    /// <summary>
    /// A map point of that kind: mesh with its level point, the owner flag and its point, the name label.
    /// </summary>
    static GameObject PointPrefab<T>(string name) where T : ForDemoFakeBase
    {
        return Prefab(name, go =>
        {
            T point = go.AddComponent<T>();
            point.mesh = Child(go, "mesh");
            Child(point.mesh, "Level_Point");
            point.mapFlag = Child(go, "mapFlag");
            MeshRenderer flag = point.mapFlag.AddComponent<MeshRenderer>();
            flag.sharedMaterial = new Material("flag", "Diffuse");
            // The flag's bounds are a thin 0.1 × 0.1 × 0.01 box around its origin.
            flag.localBounds = new Bounds(Vector3.zero, new Vector3(0.1f, 0.1f, 0.01f));
            // The flag starts hidden but is marked clickable.
            point.mapFlag.SetActive(false);
            point.CanFlagBeClicked = true;
            point.mapFlagPoint = Child(go, "mapFlagPoint").transform;
            GameObject txt = Child(go, "txt");
            txt.AddComponent<TextMesh>();
            txt.AddComponent<CameraFacingBillboard>();
            // T is generic, so each cast goes through object. Resources, forts and monsters get
            // the label here, and resources also get three 4×4 flag textures.
            // ForDemoFakeHeadQuaters matches no branch; its label is set in HeadquartersPrefab.
            if (point is ForDemoFakeResources)
            {
                ((ForDemoFakeResources)(object)point).txt = txt;
                ((ForDemoFakeResources)(object)point).myFlag = new Texture2D(4, 4) { name = "myFlag" };
                ((ForDemoFakeResources)(object)point).friendFlag = new Texture2D(4, 4) { name = "friendFlag" };
                ((ForDemoFakeResources)(object)point).enemyFlag = new Texture2D(4, 4) { name = "enemyFlag" };
            }
            else if (point is FortPoint)
                ((FortPoint)(object)point).txt = txt;
            else if (point is MonsterPoint)
                ((MonsterPoint)(object)point).txt = txt;
        });
    }

    /// <summary>
    /// The headquarters: a point with the city model (Headquarters with its move animation, the defence guns, the
    /// resource city), the shield, the flags and the base's battle effects (Base).
    /// </summary>
    static GameObject HeadquartersPrefab()
    {
        // The point is returned at once; the city model, the flags and the battle parts are added
        // inside the BuildAsset callback.
        GameObject hq = PointPrefab<ForDemoFakeHeadQuaters>("HeadQuarters");
        EngineHost.BuildAsset(() =>
        {
            ForDemoFakeHeadQuaters point = hq.GetComponent<ForDemoFakeHeadQuaters>();
            // This finds the txt child that PointPrefab created and reuses its billboard as
            // txtFace.
            point.txt = hq.transform.Find("txt").gameObject;
            point.txtFace = point.txt.GetComponent<CameraFacingBillboard>();
            point.friendlyFlag = new Texture2D(4, 4) { name = "friendlyFlag" };
            point.enemyFlag = new Texture2D(4, 4) { name = "enemyFlag" };
            point.shieldPrefab = Prefab("Shield", go => { });
            GameObject city = Child(point.mesh, "Headquarters");
            city.AddComponent<MeshRenderer>().sharedMaterial = Resources.Load<Material>("Materials/Map/ResourceAll_w");
            GameObject move = Child(city, "Move");
            Animation anim = move.AddComponent<Animation>();
            anim.playAutomatically = false;
            // DestroySelf fires at 1 second, the very end of the 1-second city_move clip.
            anim.AddClip(AnimationClip.Create("city_move", 1f, new UnityEngine.AnimationEvent("DestroySelf", 1f)), "city_move");
            move.AddComponent<CityMoveAnimController>();
            GameObject guns = Child(point.mesh, "Gun_pos");
            // This creates three empty gun points, Headquarters_GunT1 to Headquarters_GunT3, under
            // Gun_pos.
            for (int i = 1; i <= 3; i++)
                Child(guns, "Headquarters_GunT" + i);
            Child(point.mesh, "Resource_Lv_Point").AddComponent<MeshRenderer>();
            AddHeadquarterBattle(hq);
            // AddHeadquarterBattle has already made Base, so it is looked up; a new Base child is
            // created only if the lookup finds nothing.
            GameObject baseGo = hq.transform.Find("Base") != null ? hq.transform.Find("Base").gameObject : Child(hq, "Base");
            // An existing Base component is reused; otherwise one is added.
            Base b = baseGo.GetComponent<Base>() ?? baseGo.AddComponent<Base>();
            b.m_inBattleParticle = Particle("inBattle", baseGo);
            b.m_loseBattleParticle = Particle("loseBattle", baseGo);
            b.m_winBattleParticle = Particle("winBattle", baseGo);
            // The worldmap battle prefab starts inactive.
            b.m_worldmapBattlePrefab = Prefab("WorldmapBattle", go => go.SetActive(false));
            return hq;
        });
        return hq;
    }

    /// <summary>
    /// Adds a named child to the parent and gives it a ParticleSystem with a 1-second duration.
    /// </summary>
    static GameObject Particle(string name, GameObject parent)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<ParticleSystem>().SetDuration(1f);
        return go;
    }

    /// <summary>
    /// FTE01: the camera rig and TutorialInit, which puts the tutorial map (the FTE prefab) at the origin.
    /// </summary>
    static void BuildTutorial()
    {
        GameObject rig = Make("CameraGroup", null);
        Make("MainCamera", rig.transform, go =>
        {
            go.tag = "MainCamera";
            go.AddComponent<Camera>();
            // From (0, 10, -10), looking at the origin puts the camera 45° down, since it is as
            // high as it is far back.
            go.transform.position = new Vector3(0, 10, -10);
            go.transform.LookAt(Vector3.zero);
        });
        Make("TutorialInit", null, go => go.AddComponent<TutorialInit>());
    }

    static GameObject TutorialMapPrefab()
    {
        return Prefab("FTE", go =>
        {
            TutorialMapBattle map = go.AddComponent<TutorialMapBattle>();
            map.m_monster = Child(go, "Monster");
            map.m_elite = Child(go, "EliteMonster");
            map.m_mayDay = Child(go, "MayDay");
            map.m_cityFlag = Child(go, "CityFlag");
            map.m_troop = Child(go, "TutorialTroop");
            map.m_spy = Child(go, "Spy");
            map.m_skill = Particle("Skill", go);
            map.m_mayDay.transform.position = new Vector3(2, 0, 1);
            map.m_cityFlag.transform.position = new Vector3(-2, 0, 0);
            map.m_troop.transform.position = new Vector3(3, 0, 4);
            // The elite, the troop, the spy and the skill start hidden; the monster, MayDay and
            // the city flag are visible from the start.
            foreach (GameObject hidden in new[] { map.m_elite, map.m_troop, map.m_spy, map.m_skill })
                hidden.SetActive(false);
            GameObject cam = Child(go, "FTEBattleCamera");
            cam.AddComponent<FTEBattleCamera>();
            map.m_battleCamera = cam.AddComponent<Animator>();
            map.m_battleCamera.enabled = false;
            // The 2-second follow state fires StopFollowCamera at its last moment, on an Animator
            // that starts disabled.
            map.m_battleCamera.AddState("follow", 2f, new UnityEngine.AnimationEvent("StopFollowCamera", 2f));
        });
    }
}
