using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 8: the shooters, their projectiles, the skills and the camera effects of a sea battle. Until the battle
/// scene is joined, each test builds a small battle: a creator with its slots and skill launchers, ships armed as
/// the example arms them.
/// </summary>
public class WeaponsTests
{
    BattleObjCreator boc;
    Harness run;

    WeaponsTests Battle()
    {
        run = new Harness().Do("SetConst SA_HitRatio\\1ShootBullet_Ratio\\1100", "SetConst SA_HitRatio\\1ShootShell_Ratio\\1100",
            "SetConst SA_HitRatio\\1ShootMissile_Ratio\\1100", "SetConst SA_HitRatio\\1ShootTorpedo_Ratio\\1100", "SetConst SA_HitRatio\\1CityShootShell_Ratio\\1100");
        foreach (string c in new[] { "EFFECT_SHIELD_ON\\11", "EFFECT_DEFENCE_UP\\1101", "EFFECT_DEFENCE_UP_HERO\\1102", "EFFECT_DAMAGE_GASBOMB\\1301", "EFFECT_DAMAGE_3MISSILE\\1302", "EFFECT_DAMAGE_3BOMB\\1303", "EFFECT_DAMAGE_THUNDER\\1304" })
            run.Do("SetConst SA_SkillEffect\\1" + c);
        run.Do("SetConst SA_BattleRange\\1RANGE_ENEMY_ALL\\19", "SetConst SA_HeroHeadAnimState\\1Self_Cast_Skill\\13");
        Scenes.Make("Main Camera", null, go => { go.tag = "MainCamera"; go.AddComponent<Camera>(); go.AddComponent<ShakeCamera>(); });
        Scenes.Make("skillconfig", null, go => go.AddComponent<SkillConfig>());
        boc = Scenes.Make("Base", null, go =>
        {
            boc = go.AddComponent<BattleObjCreator>();
            boc.enabled = false;
            boc.AttackPos = new List<Transform>(); boc.DefendPos = new List<Transform>();
            for (int i = 0; i < 13; i++)
            {
                boc.AttackPos.Add(Scenes.Make("A" + i, go.transform, p => p.transform.position = new Vector3(-2, 0, i * 0.5f)).transform);
                boc.DefendPos.Add(Scenes.Make("D" + i, go.transform, p => p.transform.position = new Vector3(2, 0, i * 0.5f)).transform);
            }
            boc.AttackList = new List<GameObject>(); boc.DefendList = new List<GameObject>();
            foreach (var l in new[] { "AttackIndexs", "AttackDamages", "DefendIndexs", "DefendDamages", "SkillTargetIndexs", "SkillTargetDamages" })
                typeof(BattleObjCreator).GetField(l).SetValue(boc, new List<int>());
            boc.m_atkSkill = Launcher(go, true); boc.m_defSkill = Launcher(go, false);
        }).GetComponent<BattleObjCreator>();
        typeof(BattleObjCreator).GetField("skillconfig", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(boc, GameObject.Find("skillconfig").GetComponent<SkillConfig>());
        WorldMapMgr.getInstance().headquater = boc;
        return this;
    }

    SkillShootMissiles Launcher(GameObject bocGo, bool attacker)
    {
        return Scenes.Make(attacker ? "AtkSkill" : "DefSkill", bocGo.transform, go =>
        {
            SkillShootMissiles s = go.AddComponent<SkillShootMissiles>();
            s.m_shipCreator = boc; s.isAttacker = attacker; s.m_thunderPoint = go.transform;
        }).GetComponent<SkillShootMissiles>();
    }

    CombatComponent Ship(string prefab, bool attacker, int pos, long troop = 101)
    {
        GameObject ship = Scenes.Make(prefab, null, go =>
        {
            go.transform.position = (attacker ? boc.AttackPos : boc.DefendPos)[pos].position;
            CombatComponent c = go.AddComponent<CombatComponent>();
            c.m_hp = c.m_maxHp = 1000; c.m_posIndex = pos; c.m_troopID = troop; c.shipCreator = boc; c.m_soldierTypes = new List<int> { prefab.StartsWith("gunboat") ? 4001001 : prefab.StartsWith("submarine") ? 4002001 : prefab.StartsWith("destroyer") ? 4003001 : 4004001 };
            c.m_boatType = attacker ? Constants.SIDE_ATTACK_MAIN : Constants.SIDE_DEFEND_MAIN;
            c.m_hurtPoint = Scenes.Make("HurtPoint", go.transform);
            go.AddComponent<MoveComponent>(); go.AddComponent<AimComponent>(); go.AddComponent<SkillComponent>();
            go.AddComponent<ObjectZoom>().isVisible = true;
            Scenes.ArmShip(go, prefab);
            go.GetComponent<ShootBase>().isAttacker = attacker; go.GetComponent<ShootBase>().shipCreator = boc;
        });
        (attacker ? boc.AttackList : boc.DefendList).Add(ship);
        (attacker ? boc.AttackPosObj : boc.DefendPosObj)[pos] = ship.transform;
        return ship.GetComponent<CombatComponent>();
    }

    static int Spawned(string pool)
    {
        return PoolManager.GetObjects().Count(o => o.name == pool && o.GetComponent<PoolObject>().m_spawned);
    }

    [Theory]
    [InlineData("hovercraft_T1", "bullet")]
    [InlineData("gunboat_T2", "shell")]
    [InlineData("destroyer_T3", "missile")]
    [InlineData("submarine_T1", "torpedo")]
    public void EachShipFiresItsProjectilesThatHitAndReturnToThePool(string prefab, string pool)
    {
        Battle();
        Ship(prefab, true, 0);
        CombatComponent target = Ship("hovercraft_T1", false, 1, 202);
        boc.AttackList[0].GetComponent<ShootBase>().addDamage(1, 90);
        boc.StartBoatFightRound();
        run.Do(":frames 30");
        Assert.True(PoolManager.GetObjects().Any(o => o.name == pool));
        run.Do(":frames 300");
        Assert.Equal(910, target.m_hp);
        Assert.True(run.Sent("ShowHPAnim -"));
        Assert.Equal(0, Spawned(pool));
    }

    [Fact]
    public void EndRefreshDamageSharesTheRoundAndAMissedShotShowsItsMissEffect()
    {
        Battle();
        Ship("gunboat_T2", true, 0);
        CombatComponent target = Ship("hovercraft_T1", false, 1, 202);
        run.Do("StartRefreshDamage", "UpdateTroopsDamage 202\\14004000\\160", "EndRefreshDamage", ":frames 300");
        Assert.Equal(940, target.m_hp);
        Assert.Contains(PoolManager.GetObjects(), o => o.name == "shell");
    }

    [Fact]
    public void OutShootersFireTheirOwnProjectiles()
    {
        Battle();
        GameObject sub = Scenes.Make("sub_out", null, go =>
        {
            go.AddComponent<CombatComponent>().m_hp = 10; go.AddComponent<MoveComponent>();
            Scenes.Make("submarine_T1", go.transform, c => c.AddComponent<Animator>());
            ShootTorpedos_out t = go.AddComponent<ShootTorpedos_out>();
            t.shootPoint = go.transform; t.isAttacker = true; t.shipCreator = boc;
        });
        GameObject hover = Scenes.Make("hover_out", null, go =>
        {
            go.AddComponent<CombatComponent_out>().m_hp = 10; go.AddComponent<MoveComponent_out>();
            ShootBullets_out b = go.AddComponent<ShootBullets_out>();
            b.shootPoint = go.transform; b.shootparticleprefab = Scenes.Particle("fire"); b.isAttacker = true; b.shipCreator = boc;
        });
        CombatComponent target = Ship("hovercraft_T1", false, 1, 202);
        foreach (ShootBase s in new ShootBase[] { sub.GetComponent<ShootTorpedos_out>(), hover.GetComponent<ShootBullets_out>() })
        {
            s.addDamage(1, 50);
            s.StartShootRound();
        }
        run.Do(":frames 200");
        Assert.Equal(900, target.m_hp);
        Assert.Equal(0, Spawned("bullet") + Spawned("torpedo"));
    }

    [Fact]
    public void CityCannonAndMissileLauncherHitTheAttackers()
    {
        Battle();
        CombatComponent attacker = Ship("hovercraft_T1", true, 0);
        Scenes.MakeCityCannon(boc.transform);
        CombatComponent city = Ship("cityboat", false, 12, 4901001);
        city.GetComponent<CityShootShell>().Init(boc);
        GameObject launcher = Scenes.Make("MissileLauncher", null, go =>
        {
            go.AddComponent<ObjectZoom>().isVisible = true;
            CityShootMissile m = go.AddComponent<CityShootMissile>();
            m.m_shootPoint = go.transform; m.shipCreator = boc; m.m_speed = 8;
        });
        run.Do(":frames 1");
        foreach (ShootBase s in new ShootBase[] { city.GetComponent<CityShootShell>(), launcher.GetComponent<CityShootMissile>() })
        {
            s.addDamage(0, 30);
            s.StartShootRound();
        }
        run.Do(":frames 300");
        Assert.Equal(940, attacker.m_hp);
        Assert.Equal(0, Spawned("shell") + Spawned("skillmissile"));
    }

    [Theory]
    [InlineData(301)]
    [InlineData(302)]
    [InlineData(303)]
    [InlineData(304)]
    public void DamageSkillsHitEachTargetOnceWithTheFog(int effect)
    {
        Battle();
        Ship("hovercraft_T1", true, 0);
        CombatComponent a = Ship("gunboat_T2", false, 1, 202), b = Ship("destroyer_T3", false, 2, 202);
        boc.m_atkSkill.SetNeedUpdate(true);
        run.Do("StartCastSkill 1", "UpdateSkillDamage 202\\14001000\\160", "UpdateSkillDamage 202\\14003000\\190", "EndCastSkill 101\\1" + effect + "\\19");
        Assert.True(RenderSettings.fog);
        run.Do(":frames 400");
        Assert.Equal(new[] { 940, 910 }, new[] { a.m_hp, b.m_hp });
        Assert.Equal(0, PoolManager.GetObjects().Count(o => o.GetComponent<PoolObject>().m_spawned));
    }

    [Fact]
    public void OutOfBattleTheSkillDamageLandsAtOnce()
    {
        Battle();
        Ship("hovercraft_T1", true, 0);
        CombatComponent a = Ship("gunboat_T2", false, 1, 202);
        run.Do("StartCastSkill 1", "UpdateSkillDamage 202\\14001000\\160", "EndCastSkill 101\\1301\\19");
        Assert.Equal(940, a.m_hp);
        Assert.Empty(PoolManager.GetObjects());
    }

    [Fact]
    public void BuffParticlesShowForTheirTimeAndShieldTurnsHitsToZero()
    {
        Battle();
        CombatComponent mine = Ship("hovercraft_T1", true, 0);
        Ship("gunboat_T2", true, 1);
        run.Do("CastSkill 101\\1101\\11000", ":frames 2");
        Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "buff01_loop(Clone)"));
        Assert.Single(Object.FindObjectsOfType<SkillComponent>(), s => s.name == "SkillShowObj(Clone)");
        run.Do(":frames 40");
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name.StartsWith("buff01")));
        run.Do("CastShieldSkill 101\\11000", ":frames 1");
        mine.addHp(-50);
        Assert.True(run.Sent("ShowHPAnim 0") && mine.m_hp == 1000);
        run.Do(":frames 40");
        mine.addHp(-50);
        Assert.Equal(950, mine.m_hp);
    }

    [Fact]
    public void CameraShakesAndComesBackAndTheCameraParticleStopsAfterThreeSeconds()
    {
        Battle();
        Camera cam = Camera.main;
        CameraParticle cp = null;
        Scenes.Make("CamFx", cam.transform, go =>
        {
            cp = go.AddComponent<CameraParticle>();
            cp.m_cameraPoint = go; cp.m_cameraParticlePrefab = Scenes.Particle("rain");
        });
        Vector3 start = cam.transform.position;
        cam.GetComponent<ShakeCamera>().StartShake();
        cp.StartCameraParticle();
        run.Do(":frames 5");
        Assert.NotEqual(start, cam.transform.position);
        ParticleSystem ps = cp.GetComponentsInChildren<ParticleSystem>()[0];
        Assert.True(ps.isPlaying);
        run.Do(":frames 90");
        Assert.Equal(start, cam.transform.position);
        Assert.False(ps.isPlaying);
    }
}
