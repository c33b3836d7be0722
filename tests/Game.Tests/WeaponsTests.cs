/*
 * Runs map battles through Harness commands and checks the shooters, projectiles, skills and
 * camera effects by reading hit points, pooled objects and the messages sent to Lua. Battle sets
 * every hit ratio to 100 along with the skill constants before entering. Because SetConst keeps
 * the first value for a key, a test that sets a ratio beforehand keeps its own value. Damage is
 * announced between StartRefreshDamage and EndRefreshDamage, or between StartCastSkill and
 * EndCastSkill, and long ':frames' runs let each projectile land and return to its pool. Some
 * tests build small fixtures with Scenes.Make and drive them directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 8: the shooters, their projectiles, the skills and the camera effects, in a map battle entered from the start.
/// </summary>
public class WeaponsTests
{
    /// <summary>
    /// Defender 201, Ann, starts at 300 hit points, so 90 damage leaves her at 210.
    /// </summary>
    const string Ann = "CreateBoats 201\\1Ann\\14001002\\10\\1300\\1300\\13\\10\\10";

    /// <summary>
    /// From the start: the hit ratios (100) and skill consts, the map battle of BattleTests with Tom (attacker, of the
    /// given soldier type, slot type % 4 + 4) and the given defenders, in near view.
    /// </summary>
    static BattleObjCreator Battle(Harness h, int tom, params string[] defenders)
    {
        foreach (string k in new[] { "ShootBullet", "ShootShell", "ShootMissile", "ShootTorpedo", "CityShootShell" })
            h.Do("SetConst SA_HitRatio\\1" + k + "_Ratio\\1100");
        foreach (string c in new[] { "SHIELD_ON\\11", "DEFENCE_UP\\1101", "DEFENCE_UP_HERO\\1102", "DAMAGE_GASBOMB\\1301", "DAMAGE_3MISSILE\\1302", "DAMAGE_3BOMB\\1303", "DAMAGE_THUNDER\\1304" })
            h.Do("SetConst SA_SkillEffect\\1EFFECT_" + c);
        h.Do("SetConst SA_BattleRange\\1RANGE_ENEMY_ALL\\19", "SetConst SA_HeroHeadAnimState\\1Self_Cast_Skill\\13");
        BattleObjCreator bc = BattleTests.Map(h);
        // Tom (101) starts at 500 hit points, as the shield and city tests show. The 31 frames let
        // the entry finish before any damage is announced.
        h.Do("EnterBattleBegin", "CreateBoats 101\\1Tom\\1" + tom + "\\14\\1500\\1800\\11\\11\\10").Do(defenders).Do("EnterBattleSuccess", ":frames 31");
        return bc;
    }

    static CombatComponent Ship(BattleObjCreator bc, int slot, bool attacker = false)
    {
        // The slot indexes the defend positions, or the attack positions when attacker is true.
        return (attacker ? bc.AttackPosObj : bc.DefendPosObj)[slot].GetComponent<CombatComponent>();
    }

    static int Spawned(params string[] pools)
    {
        // Counts pooled objects with one of the given names that are currently handed out,
        // ignoring idle ones.
        return PoolManager.GetObjects().Count(o => pools.Contains(o.name) && o.GetComponent<PoolObject>().m_spawned);
    }

    [Theory]
    [InlineData(4004001, "bullet")]
    [InlineData(4001002, "shell")]
    [InlineData(4003001, "missile")]
    [InlineData(4002001, "torpedo")]
    public void EachShipTypeFiresItsProjectilesThatHitWithTheirSoundAndReturnToThePool(int tom, string pool)
    {
        Harness h = new Harness();
        BattleObjCreator bc = Battle(h, tom, Ann);
        // After 90 damage on Ann and 400 frames, she is at 210, every projectile is back in its
        // pool and no hit sound was missing.
        h.Do("StartRefreshDamage", "UpdateTroopsDamage 201\\14001000\\190", "EndRefreshDamage", ":frames 30");
        Assert.True(Spawned(pool) > 0);
        h.Do(":frames 400");
        Assert.Equal(210, Ship(bc, 2).m_hp);
        Assert.True(Spawned(pool) == 0 && !h.Logged("no clip"));
    }

    [Fact]
    public void BulletsCloseInAndTheHitRatioSetsTheDamagingShotsAndTheOthersShowMissEffects()
    {
        // Because this is set before Battle, the 40 percent ratio is kept over Battle's 100.
        Harness h = new Harness().Do("SetConst SA_HitRatio\\1ShootBullet_Ratio\\140");
        Transform ann = Ship(Battle(h, 4004001, Ann), 2).transform;
        h.Do("StartRefreshDamage", "UpdateTroopsDamage 201\\14001000\\190", "EndRefreshDamage");
        int misses = 0;
        float nearest = float.MaxValue, farthestMiss = 0f;
        // Each frame records the most miss effects playing at once, the farthest miss from Ann on
        // the ground plane, and the nearest any spawned bullet came to her.
        for (int i = 0; i < 400; i++)
        {
            h.Do(":frames 1");
            misses = System.Math.Max(misses, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "miss(Clone)" && p.isPlaying));
            foreach (ParticleSystem p in Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name == "miss(Clone)" && p.isPlaying))
                farthestMiss = Mathf.Max(farthestMiss, Vector2.Distance(new Vector2(p.transform.position.x, p.transform.position.z), new Vector2(ann.position.x, ann.position.z)));
            foreach (Bullet b in Object.FindObjectsOfType<Bullet>().Where(b => b.GetComponent<PoolObject>().m_spawned))
                nearest = Mathf.Min(nearest, Vector3.Distance(b.transform.position, ann.position));
        }
        // At 15 damage per hitting shot, 90 damage gives six ShowHPAnim messages. The other shots
        // show misses within 0.5 of Ann.
        Assert.Equal(6, h.ToLua.Count(m => m.StartsWith("ShowHPAnim -15\u0001")));
        Assert.True(misses > 0 && nearest < 0.5f && farthestMiss < 0.5f);
    }

    [Fact]
    public void AProjectileWhoseTargetSinksReturnsToThePool()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Battle(h, 4001002, Ann);
        h.Do("StartRefreshDamage", "UpdateTroopsDamage 201\\14001000\\190", "EndRefreshDamage", ":frames 60");
        // Ann is removed after 60 frames of firing, and shells already in flight must still return
        // to the pool.
        h.Do("SetConst SA_HeroHeadAnimState\\1Enemy_Boat_Destroyed\\13", "UpdateDeadBoat 201\\1-1", ":frames 400");
        Assert.Empty(bc.DefendList);
        Assert.Equal(0, Spawned("shell"));
    }

    [Theory]
    [InlineData(4001002, "shell")]
    [InlineData(4003001, "missile")]
    [InlineData(4002001, "torpedo")]
    public void AShipWhoseTargetSinksAsItsFireAnimationStartsLaunchesNothing(int tom, string pool)
    {
        Harness h = new Harness();
        BattleObjCreator bc = Battle(h, tom, Ann);
        // The shooter is Tom in slot type % 4 + 4. The loop waits up to 60 frames for its Fire
        // state to begin.
        CombatComponent shooter = Ship(bc, BattleConfig.TroopDict[tom] % 4 + 4, true);
        h.Do("StartRefreshDamage", "UpdateTroopsDamage 201\\14001000\\190", "EndRefreshDamage");
        for (int i = 0; i < 60 && shooter.m_anim.currentStateName != "Fire"; i++)
            h.Do(":frames 1");
        Assert.Equal("Fire", shooter.m_anim.currentStateName);
        h.Do("SetConst SA_HeroHeadAnimState\\1Enemy_Boat_Destroyed\\13", "UpdateDeadBoat 201\\1-1", ":frames 300");
        Assert.Empty(bc.DefendList);
        // This counts every pooled object of that kind, spawned or idle, so zero means none was
        // ever created.
        Assert.Equal(0, PoolManager.GetObjects().Count(o => o.name == pool));
    }

    /// <summary>
    /// Nothing in the program builds the _out shooters: a small fixture of each fires at Ann.
    /// </summary>
    [Fact]
    public void OutShootersFireTheirOwnProjectiles()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Battle(h, 4001002, Ann);
        ShootBase sub = Scenes.Make("sub_out", null, go =>
        {
            go.transform.position = bc.AttackPos[5].position;
            go.AddComponent<CombatComponent>().m_hp = 10; go.AddComponent<MoveComponent>();
            Scenes.Make("submarine_T1", go.transform, c => c.AddComponent<Animator>());
            ShootTorpedos_out t = go.AddComponent<ShootTorpedos_out>();
            t.shootPoint = go.transform; t.isAttacker = true; t.shipCreator = bc;
        }).GetComponent<ShootBase>();
        ShootBase hover = Scenes.Make("hover_out", null, go =>
        {
            go.transform.position = bc.AttackPos[5].position;
            go.AddComponent<CombatComponent_out>().m_hp = 10; go.AddComponent<MoveComponent_out>();
            ShootBullets_out b = go.AddComponent<ShootBullets_out>();
            b.shootPoint = go.transform; b.shootparticleprefab = Scenes.Particle("fire"); b.isAttacker = true; b.shipCreator = bc;
        }).GetComponent<ShootBase>();
        foreach (ShootBase s in new[] { sub, hover })
        {
            // Each fixture aims 50 at slot 2, so together they take Ann from 300 to 200.
            s.addDamage(2, 50);
            s.StartShootRound();
        }
        h.Do(":frames 400");
        Assert.Equal(200, Ship(bc, 2).m_hp);
        Assert.Equal(0, Spawned("bullet", "torpedo"));
    }

    [Fact]
    public void AnOutShipAtNoHpSinksWithOneSinkSound()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Battle(h, 4001002, Ann);
        GameObject hover = Scenes.Make("hover_out", null, go =>
        {
            // m_hp is left at its default, so the unit sinks in its first frame. Its sink sound
            // has ended within 60 frames while the object still exists.
            go.AddComponent<CombatComponent_out>().shipCreator = bc; go.AddComponent<MoveComponent>(); go.AddComponent<MoveComponent_out>();
            ShootBullets_out b = go.AddComponent<ShootBullets_out>();
            b.shootPoint = go.transform; b.shootparticleprefab = Scenes.Particle("fire"); b.isAttacker = true; b.shipCreator = bc;
        });
        System.Func<bool> sinking = () => GameObject.Find("SoundManager").GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name.StartsWith("sfx_bat_ship_sink"));
        h.Do(":frames 1");
        Assert.True(hover.GetComponent<CombatComponent_out>().m_isDestroyed && sinking());
        h.Do(":frames 60");
        Assert.True(hover != null && !sinking());
    }

    [Fact]
    public void CityCannonAndMissileLauncherHitTheAttackers()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Battle(h, 4001002, "CreateBoats 301\\1City\\14901001\\199\\11000\\11000\\13\\10\\10");
        // The city cannon's 60 damage on Tom takes him from 500 to 440.
        h.Do("StartRefreshDamage", "UpdateTroopsDamage 101\\14001000\\160", "EndRefreshDamage", ":frames 400");
        CombatComponent tom = Ship(bc, 6, true);
        Assert.Equal(440, tom.m_hp);
        // Nothing in the program builds or drives the missile launcher: a small one on the battle base.
        ShootBase launcher = Scenes.Make("MissileLauncher", bc.transform, go =>
        {
            go.AddComponent<ObjectZoom>().isVisible = true;
            CityShootMissile m = go.AddComponent<CityShootMissile>();
            m.m_shootPoint = go.transform; m.shipCreator = bc; m.m_speed = 8;
        }).GetComponent<ShootBase>();
        // Another 30 on slot 6 takes Tom to 410, and afterwards no shell or skill missile is still
        // out of the pool.
        launcher.addDamage(6, 30);
        launcher.StartShootRound();
        h.Do(":frames 300");
        Assert.Equal(410, tom.m_hp);
        Assert.Equal(0, Spawned("shell", "skillmissile"));
    }

    [Theory]
    [InlineData(301)]
    [InlineData(302)]
    [InlineData(303)]
    [InlineData(304)]
    public void DamageSkillsHitEachTargetOnceWithTheFog(int effect)
    {
        Harness h = new Harness();
        BattleObjCreator bc = Battle(h, 4001002, Ann, "CreateBoats 202\\1Bob\\14003001\\10\\1300\\1300\\13\\10\\10");
        // The skill hits Ann for 60 (300 to 240) and Bob in slot 1 for 90 (300 to 210). Range 9 is
        // the RANGE_ENEMY_ALL value set in Battle, and fog is on while the skill plays.
        h.Do("StartCastSkill 1", "UpdateSkillDamage 201\\14001000\\160", "UpdateSkillDamage 202\\14003000\\190", "EndCastSkill 101\\1" + effect + "\\19");
        Assert.True(RenderSettings.fog);
        h.Do(":frames 400");
        Assert.Equal(new[] { 240, 210 }, new[] { Ship(bc, 2).m_hp, Ship(bc, 1).m_hp });
        Assert.Equal(0, Spawned("skillmissile", "SkillShells", "SkillMissilePre", "SkillGasBombs", "SkillThunder"));
    }

    [Fact]
    public void AReusedMissileLauncherShowsAgain()
    {
        Harness h = new Harness();
        Battle(h, 4001002, Ann);
        string[] cast = { "StartCastSkill 1", "UpdateSkillDamage 201\\14001000\\160", "EndCastSkill 101\\1302\\19" };
        // The second cast, 120 frames after the first, reuses the single pooled launcher, which
        // must be visible again.
        h.Do(cast).Do(":frames 120").Do(cast).Do(":frames 1");
        GameObject launcher = PoolManager.GetObjects().Single(o => o.name == "SkillMissilePre");
        Assert.True(launcher.GetComponent<PoolObject>().m_spawned && launcher.GetComponentInChildren<Renderer>().enabled);
    }

    [Fact]
    public void BallLightningHitsTwice()
    {
        Harness h = new Harness();
        Battle(h, 4001002, Ann);
        h.Do("StartCastSkill 1", "UpdateSkillDamage 201\\14001000\\160", "EndCastSkill 101\\1304\\19", ":frames 120");
        // Effect 304 splits the 60 damage into two hits of 30.
        Assert.Equal(2, h.ToLua.Count(m => m.StartsWith("ShowHPAnim -30\u0001")));
    }

    [Fact]
    public void BuffParticlesShowForTheirTimeAndShieldTurnsHitsToZero()
    {
        Harness h = new Harness();
        BattleObjCreator bc = Battle(h, 4001002, Ann);
        // Effect 101 shows one buff loop and one skill show object, and the buff particles are
        // gone within 40 frames.
        h.Do("CastSkill 101\\1101\\11000", ":frames 2");
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "buff01_loop(Clone)");
        Assert.Single(Object.FindObjectsOfType<SkillComponent>(), s => s.name == "SkillShowObj(Clone)");
        h.Do(":frames 40");
        Assert.DoesNotContain(Object.FindObjectsOfType<ParticleSystem>(), p => p.name.StartsWith("buff01"));
        string[] gasBomb = { "StartCastSkill 3", "UpdateSkillDamage 101\\14001000\\150", "EndCastSkill 201\\1301\\19", ":frames 110" };
        // Under the shield, the 50-damage gas bomb shows 0 and Tom stays at 500. The next bomb,
        // once the shield no longer holds, takes him to 450.
        h.Do("CastShieldSkill 101\\14000").Do(gasBomb);
        Assert.True(h.Sent("ShowHPAnim 0\u0001") && Ship(bc, 6, true).m_hp == 500);
        h.Do(gasBomb);
        Assert.Equal(450, Ship(bc, 6, true).m_hp);
    }

    /// <summary>
    /// Nothing in the program opens the older shield: a small unit without a hero shield point opens one for a
    /// second and drives it each frame, as its caller would.
    /// </summary>
    [Fact]
    public void AnOpenedShieldRunsItsOwnTimeThenBreaksAndBallLightningCanStopIt()
    {
        Harness h = new Harness();
        Battle(h, 4001002, Ann);
        SkillComponent unit = Scenes.Make("ShieldUnit", null, go => go.AddComponent<SkillComponent>()).GetComponent<SkillComponent>();
        unit.InitShield(Scenes.Particle("ShieldOn"), Scenes.Particle("ShieldHit"), Scenes.Particle("ShieldBreak"));
        unit.OpenShield(1f);
        // A shield opened for one second must still need updates for the first 26 frames. After 40
        // frames its damage particle plays and no exception was logged.
        for (int i = 0; i < 40; i++)
        {
            Assert.True(i > 25 || unit.needUpdateShield);
            unit.UpdateShield();
            h.Do(":frames 1");
        }
        Assert.True(unit.m_ShieldDamage.GetComponent<ParticleSystem>().isPlaying && !h.Logged("Exception"));
        unit.OpenShield(1f);
        // Reopening the shield and then calling StopNewShield1 clears the update flag at once.
        unit.StopNewShield1();
        Assert.False(unit.needUpdateShield);
    }

    [Fact]
    public void TheMissileSkillShakesTheCameraAndItsParticleStopsAfterThreeSeconds()
    {
        Harness h = new Harness();
        Battle(h, 4001002, Ann);
        Transform cam = Camera.main.transform;
        Vector3 start = cam.position;
        ParticleSystem particle = cam.GetComponentInChildren<ParticleSystem>();
        // After 47 frames of the missile skill, the camera is shaken away from its start and its
        // child particle plays. Ninety frames later, both are back at rest.
        h.Do("StartCastSkill 1", "UpdateSkillDamage 201\\14001000\\160", "EndCastSkill 101\\1302\\19", ":frames 47");
        Assert.True(start != cam.position && particle.isPlaying);
        h.Do(":frames 90");
        Assert.True(start == cam.position && !particle.isPlaying);
    }
}
