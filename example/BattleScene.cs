using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{

    const string k_battlePrefabs = "_GameObject/Battle&Worldmap/Battle/";

    /// <summary>
    /// The ship prefabs of BattleObjCreator's table and the battle sea that the map camera puts in the ocean's place.
    /// </summary>
    static partial void RegisterBattle()
    {
        foreach (string tier in new[] { "_T1", "_T2", "_T3" })
        {
            foreach (string type in new[] { "hovercraft", "destroyer", "gunboat", "submarine" })
            {
                string name = type + tier;
                EngineHost.RegisterResource(k_battlePrefabs + name, () => Ship(name));
            }
        }
        EngineHost.RegisterResource(k_battlePrefabs + "cityboat", () => Ship("cityboat"));
        EngineHost.RegisterResource("_GameObject/Water/sea_battle", () => Prefab("sea_battle", go => go.AddComponent<MeshRenderer>()));
    }

    /// <summary>
    /// A ship: blank hull (with its monster look and side shadows) and turret, a collider for a tap, its hurt point, and the parts the
    /// battle code finds on it, armed by its prefab name (ArmShip: the shooter, its Idle/Fire/Hurt states and the skill parts).
    /// </summary>
    static GameObject Ship(string name)
    {
        return Prefab(name, go =>
        {
            go.AddComponent<BoxCollider>();
            GameObject hull = Child(go, "Hull");
            hull.AddComponent<MeshRenderer>().sharedMaterial = new Material("ship", "Diffuse");
            MonsterChangeMat look = go.AddComponent<MonsterChangeMat>();
            look.m_needChangeObj = new[] { hull };
            look.m_monsterMaterial = new Material("monster", "Diffuse");
            MonsterChangeShadow shadow = go.AddComponent<MonsterChangeShadow>();
            shadow.m_atkShadow = Child(go, "AtkShadow").transform;
            shadow.m_defShadow = Child(go, "DefShadow").transform;
            shadow.m_atkShadow.gameObject.SetActive(false);
            shadow.m_defShadow.gameObject.SetActive(false);
            CombatComponent combat = go.AddComponent<CombatComponent>();
            combat.m_soldierTypes = new List<int>();
            combat.m_hurtPoint = Child(go, "HurtPoint");
            combat.m_animWithEvent = go.AddComponent<boat_anims>();
            go.AddComponent<MoveComponent>();
            go.AddComponent<AimComponent>().m_aimPart = Child(go, "Turret").transform;
            go.AddComponent<AnimationComponent>().m_anim = go.AddComponent<Animation>();
            go.AddComponent<DialogComponent>();
            go.AddComponent<SkillComponent>();
            ObjectZoom zoom = go.AddComponent<ObjectZoom>();
            zoom.smallscale = 0.01f;
            zoom.visiblescale = 0.5f;
            zoom.bigscale = 1f;
            zoom.isVisible = true;
            ArmShip(go, name);
            combat.m_animWithEvent.m_anim = combat.m_anim;
        });
    }

    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The skill table that BattleObjCreator finds by name.
    /// </summary>
    static partial void AddMapBattle()
    {
        Make("skillconfig", null, go => go.AddComponent<SkillConfig>());
    }

    /// <summary>
    /// The headquarters' battle: the "Base" with its BattleObjCreator, the battle slots (attack 16, defend 13 with
    /// the city last), back-up and retreat points, the near camera, the skill launchers, the slot pillars and
    /// the mesh's surrender point.
    /// </summary>
    static partial void AddHeadquarterBattle(GameObject headquarter)
    {
        GameObject b = Child(headquarter, "Base");
        GameObject mesh = Child(Child(b, "Mesh"), "Headquarter");
        Child(mesh, "SurrenderPoint", 0, 2, 0);
        GameObject near = Child(b, "NearCamera", 0, 8, -16);
        near.transform.rotation = Quaternion.Euler(25, 0, 0);
        Camera nearCam = near.AddComponent<Camera>();
        nearCam.enabled = false;
        nearCam.fieldOfView = 40;
        ObjectZoom zoom = b.AddComponent<ObjectZoom>();
        zoom.MainCamera = b.transform;
        zoom.smallscale = zoom.bigscale = 1f;
        zoom.isVisible = true;
        BattleObjCreator bc = b.AddComponent<BattleObjCreator>();
        bc.changeFrame = 30;
        bc.nearCamera = near.transform;
        bc.allPoints = Child(b, "AllPoints").transform;
        bc.AttackPos = Slots(b, bc.allPoints, "Atk", 16, -1);
        bc.DefendPos = Slots(b, bc.allPoints, "Def", 13, 1);
        bc.DefendPos[12].localPosition = new Vector3(2, 0, 0);
        bc.AtkBackUpPos = new List<Transform> { Child(b, "AtkBackUp0", -16, 0, -3).transform, Child(b, "AtkBackUp1", -16, 0, 3).transform };
        bc.DefBackUpPos = new List<Transform> { Child(b, "DefBackUp0", 16, 0, -3).transform, Child(b, "DefBackUp1", 16, 0, 3).transform };
        bc.AtkRetreatPos = new[] { Child(b, "AtkRetreat0", -24, 0, -3).transform, Child(b, "AtkRetreat1", -24, 0, 3).transform };
        bc.DefRetreatPos = new[] { Child(b, "DefRetreat0", 24, 0, -3).transform, Child(b, "DefRetreat1", 24, 0, 3).transform };
        bc.AttackList = new List<GameObject>();
        bc.DefendList = new List<GameObject>();
        bc.AttackIndexs = new List<int>();
        bc.AttackDamages = new List<int>();
        bc.DefendIndexs = new List<int>();
        bc.DefendDamages = new List<int>();
        bc.SkillTargetIndexs = new List<int>();
        bc.SkillTargetDamages = new List<int>();
        bc.m_atkSkill = SkillLauncher(b, bc, true);
        bc.m_defSkill = SkillLauncher(b, bc, false);
        bc.m_surrenderPrefab = Prefab("surrender", go => go.AddComponent<Animator>().AddState("neiku2_in", 1f));
        MakeCityCannon(b.transform);
    }

    /// <summary>
    /// count slots in rows of four on one side (-1 attack, 1 defend), each with its pillar under allPoints.
    /// </summary>
    static List<Transform> Slots(GameObject b, Transform pillars, string name, int count, int side)
    {
        List<Transform> slots = new List<Transform>();
        for (int i = 0; i < count; i++)
        {
            GameObject slot = Child(b, name + i, side * (6 + i / 4 * 2), 0, i % 4 * 2 - 3);
            slot.transform.rotation = Quaternion.Euler(0, -side * 90, 0);
            slots.Add(slot.transform);
            Child(pillars.gameObject, "Pillar" + name + i).AddComponent<MeshRenderer>();
        }
        return slots;
    }
}
