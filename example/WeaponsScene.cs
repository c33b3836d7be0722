/*
 * Registers the battle weapon resources: named particle prefabs and a skill show object under the
 * battle root path, and one pool per projectile or skill kind. Each pool's prefab is built by
 * Projectile as PoolObject, a mesh child, and the projectile component, whose particle fields get
 * new prefabs from Particle. ArmShip, SkillLauncher, CameraEffects and MakeCityCannon equip a
 * ship, a side's launcher, the battle camera and the city cannon. Their Animator states carry
 * AnimationEvents, and at set times each event calls a method by name with an index that picks a
 * muzzle or missile.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The &amp; is part of the resource path, and paths are matched as whole strings.
    /// </summary>
    const string k_battleRoot = "_GameObject/Battle&Worldmap/";

    /// <summary>
    /// The projectile and skill pools, the skill particles (SkillConfig's) and the skill show object.
    /// </summary>
    static partial void RegisterWeapons()
    {
        foreach (string name in new[] { "buff01_loop", "buff01", "buff02_loop", "buff02", "FX_fhz_01", "FX_fhz_002", "FX_fhz_003" })
        {
            // The registered builder runs later, so each iteration keeps its own name in a local
            // for its lambda to capture.
            string n = name;
            EngineHost.RegisterResource(k_battleRoot + "Particle/" + n, () => Particle(n));
        }
        EngineHost.RegisterResource(k_battleRoot + "SkillShowObj", () => Prefab("SkillShowObj", go => go.AddComponent<SkillComponent>()));
        // The second argument p is Particle, so each call, such as p("miss"), builds a new
        // particle prefab of that name.
        PoolManager.AddPool("bullet", Projectile<Bullet>("Bullet", (b, p) => { b.miss_p_prefab = p("miss"); b.hit_p_prefab = p("hit"); }));
        PoolManager.AddPool("shell", Projectile<Shell>("Shells", (s, p) => { s.miss_p_prefab = p("miss"); s.hit_p_prefab = p("hit"); s.follow_p_prefab = p("trail"); }));
        PoolManager.AddPool("torpedo", Projectile<Torpedo>("torpedo", (t, p) => { t.miss_p_prefab = p("miss"); t.hit_p_prefab = p("hit"); }));
        PoolManager.AddPool("missile", Projectile<Missile>("missile", (m, p) =>
        {
            m.miss_p_prefab = p("miss"); m.hit_p_prefab = p("hit"); m.follow_p_prefab = p("trail"); m.m_hAcc = 2f;
            // Find relies on Projectile having made the mesh child named "missile" before calling
            // set; without it Find returns null and .gameObject fails.
            m.gameObject.AddComponent<MonsterChangeMat>().m_needChangeObj = new[] { m.transform.Find("missile").gameObject };
        }));
        PoolManager.AddPool("skillmissile", Projectile<SkillMissile>("AttackTheLessOne2", (m, p) =>
        {
            m.miss_p_prefab = p("miss"); m.hit_p_prefab = p("hit"); m.follow_p_prefab = p("trail");
            // The target and damage lists start empty and non-null.
            m.enemyCombat = new List<CombatComponent>(); m.m_damage = new List<int>();
            m.m_trailRender = m.gameObject.AddComponent<TrailRenderer>();
        }));
        PoolManager.AddPool("SkillShells", Projectile<SkillShells>("randomAttackOne", (s, p) =>
        {
            s.miss_p_prefab = p("miss"); s.hit_p_prefab = p("hit"); s.follow_p_prefab = p("trail");
            // The follow particle is attached at the projectile's own transform.
            s.follow_p_point = s.transform; s.m_targets = new List<Transform>(); s.m_damages = new List<int>();
            s.m_rotateAnim = s.gameObject.AddComponent<Animator>();
            s.m_rotateAnim.AddState("stop", 0f);
            // "stop" has zero length and "randomAttackOne" loops every 0.5 seconds.
            s.m_rotateAnim.AddState("randomAttackOne", 0.5f, true);
        }));
        PoolManager.AddPool("SkillMissilePre", Projectile<SkillMissilePre>("Launcher", (l, p) =>
        {
            l.m_target = new List<Transform>(); l.m_damage = new List<int>();
            l.m_trailPrefab = p("trail"); l.m_trailAccPrefab = p("trailacc"); l.m_speed = 8f;
            l.m_missiles = new Transform[3];
            List<UnityEngine.AnimationEvent> events = new List<UnityEngine.AnimationEvent>();
            for (int i = 0; i < 3; i++)
            {
                l.m_missiles[i] = Make("Missile" + i, l.transform).transform;
                // With i - 1, the three missiles sit at x = -0.1, 0 and 0.1, each 0.2 up.
                l.m_missiles[i].localPosition = new Vector3(0.1f * (i - 1), 0.2f, 0f);
                // Missile i gets its trail speed-up at 0.2 + 0.3i and is shot 0.1 later: 0.2/0.3,
                // 0.5/0.6 and 0.8/0.9, each event passing i.
                events.Add(Event("SetTrailAcc", 0.2f + 0.3f * i, i));
                events.Add(Event("ShootSkillMissile", 0.3f + 0.3f * i, i));
            }
            // Camera shake and rain start together at 1.5 seconds, after the last shot at 0.9.
            events.Add(Event("ShakeCamera", 1.5f, 0));
            events.Add(Event("StartCameraParticle", 1.5f, 0));
            // DespawnByAnim falls at 2 seconds, the full length of the SkillMissilePoint state.
            events.Add(Event("DespawnByAnim", 2f, 0));
            l.m_shootPre = l.gameObject.AddComponent<Animator>();
            l.m_shootPre.AddState("Stop", 0f);
            l.m_shootPre.AddState("SkillMissilePoint", 2f, events.ToArray());
        }));
        PoolManager.AddPool("SkillGasBombs", Projectile<SkillShootGasBomb>("GasBomb", (g, p) =>
        {
            // Make returns the GameObject, and GetComponent fetches the ParticleSystem its build
            // added.
            g.m_gasParticle = Make("Gas", g.transform, o => o.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>();
            g.m_lightParticle = Make("Light", g.transform, o => o.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>();
        }));
        PoolManager.AddPool("SkillThunder", Projectile<SkillShootThunder>("Thunder", (t, p) =>
            t.m_thunderParticle = Make("Storm", t.transform, o => o.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>()));
    }

    /// <summary>
    /// A prefab whose only component is a particle system.
    /// </summary>
    public static GameObject Particle(string name)
    {
        // Its signature fits the Func<string, GameObject> that Projectile passes to each set
        // callback.
        return Prefab(name, go => go.AddComponent<ParticleSystem>());
    }

    static UnityEngine.AnimationEvent Event(string function, float time, int arg)
    {
        // intParameter carries the index of the muzzle or missile that the event acts on.
        return new UnityEngine.AnimationEvent { functionName = function, time = time, intParameter = arg };
    }

    /// <summary>
    /// A pooled prefab: PoolObject, the projectile component and its mesh child named as the code finds it.
    /// </summary>
    static GameObject Projectile<T>(string mesh, System.Action<T, System.Func<string, GameObject>> set) where T : Component
    {
        // The prefab is named after the component type, such as "Bullet", not after the pool.
        return Prefab(typeof(T).Name, go =>
        {
            go.AddComponent<PoolObject>();
            // The mesh child exists before the component is added and set runs, so set can look it
            // up by name.
            Make(mesh, go.transform, m => m.AddComponent<MeshRenderer>());
            set(go.AddComponent<T>(), Particle);
        });
    }

    /// <summary>
    /// Arms a battle ship (in its builder, before it wakes): the shooter of its prefab name (hovercraft with
    /// its twin muzzles, gunboat, destroyer, submarine, cityboat) with its shoot points and particles, the "Idle", "Fire" and
    /// "Hurt" states whose Fire events launch the shots, the hero shield and the ball lightning.
    /// </summary>
    static void ArmShip(GameObject ship, string prefabName)
    {
        // Every point made this way sits at local (0, 0.1, 0.2), and callers shift any that must
        // differ.
        System.Func<string, Transform> point = n => Make(n, ship.transform, p => p.transform.localPosition = new Vector3(0f, 0.1f, 0.2f)).transform;
        // For a name with none of the prefixes below, the shooter is the ShootBase already on the
        // ship.
        ShootBase shooter = ship.GetComponent<ShootBase>();
        int events = 0;
        if (prefabName.StartsWith("hovercraft"))
        {
            ShootBullets b = ship.AddComponent<ShootBullets>();
            b.shootPoint = point("ShootPoint");
            b.shootPoint2 = point("ShootPoint2");
            // The second hovercraft muzzle is moved 0.1 along x from the shared point position.
            b.shootPoint2.localPosition += new Vector3(0.1f, 0f, 0f);
            b.shootparticleprefab = Particle("fire");
            shooter = b;
        }
        else if (prefabName.StartsWith("gunboat") || prefabName.StartsWith("destroyer"))
        {
            Transform[] points = { point("ShootPoint0"), point("ShootPoint1") };
            // Gunboat and destroyer share the two shoot points, but gunboats fire shells and
            // destroyers fire missiles.
            if (prefabName.StartsWith("gunboat"))
            {
                ShootShells s = ship.AddComponent<ShootShells>();
                s.shootPoints = points; s.Shootparticleprefab = Particle("fire"); s.BoatParticlePrefab = Particle("smoke");
                shooter = s;
            }
            else
            {
                ShootMissiles m = ship.AddComponent<ShootMissiles>();
                m.shootPoints = points; m.Shootparticleprefab = Particle("fire"); m.BoatParticlePrefab = Particle("smoke");
                shooter = m;
            }
            // There is one Fire event per shoot point; hovercraft and cityboat keep 0, so their
            // Fire state has no shot events.
            events = 2;
        }
        else if (prefabName.StartsWith("submarine"))
        {
            ShootTorpedos t = ship.AddComponent<ShootTorpedos>();
            t.shootPoint = point("ShootPoint");
            shooter = t;
            events = 1;
        }
        else if (prefabName.StartsWith("cityboat"))
        {
            shooter = ship.AddComponent<CityShootShell>();
            ((CityShootShell)shooter).Shootparticleprefab = Particle("fire");
        }
        shooter.m_speed = 2f;
        CombatComponent combat = ship.GetComponent<CombatComponent>();
        Animator anim = combat.m_anim = ship.AddComponent<Animator>();
        List<UnityEngine.AnimationEvent> fire = new List<UnityEngine.AnimationEvent>();
        for (int i = 0; i < events; i++)
            fire.Add(Event("ShootTargetByAnim", 0.1f + 0.2f * i, i));
        anim.AddState("Idle", 1f, true);
        anim.AddState("Fire", 0.6f, fire.ToArray());
        anim.AddState("Hurt", 0.5f);
        // Fire and Hurt each transition to Idle, so the ship returns to its looping idle after
        // either.
        anim.AddTransition("Fire", "Idle");
        anim.AddTransition("Hurt", "Idle");
        // CombatComponent and SkillComponent are taken with GetComponent, so the ship must carry
        // them before ArmShip runs.
        SkillComponent skill = ship.GetComponent<SkillComponent>();
        skill.m_shieldPoint1 = point("ShieldPoint");
        skill.m_p_shieldParticle = Particle("shield");
        // The shield prefab's Animator has a zero-length Hidden state, a 1.5-second appear and a
        // 0.5-second disappear.
        skill.m_shieldAnim1 = Prefab("Shield", go =>
        {
            Animator a = go.AddComponent<Animator>();
            a.AddState("Hidden", 0f);
            a.AddState("BattleAppear", 1.5f);
            a.AddState("BattleDisappear", 0.5f);
        });
        SkillBallLighting ball = ship.AddComponent<SkillBallLighting>();
        ball.m_lightingBallPoint = point("BallPoint");
        ball.balllight_p_prefab = Particle("balllight");
    }

    /// <summary>
    /// A side's skill launcher on the battle base, above the enemy fleet (its thunder point).
    /// </summary>
    static SkillShootMissiles SkillLauncher(GameObject battleBase, BattleObjCreator bc, bool attacker)
    {
        // The attacker and defender launchers get mirrored x values, 8 and -8, and the same 3 and
        // 0 for the others.
        SkillShootMissiles s = Child(battleBase, attacker ? "AtkSkill" : "DefSkill", attacker ? 8 : -8, 3, 0).AddComponent<SkillShootMissiles>();
        s.m_shipCreator = bc;
        s.isAttacker = attacker;
        // The thunder comes from the launcher's own transform.
        s.m_thunderPoint = s.transform;
        return s;
    }

    /// <summary>
    /// The battle camera's effects: its shake and the camera particle in front of it.
    /// </summary>
    static void CameraEffects(GameObject cam)
    {
        cam.AddComponent<ShakeCamera>();
        CameraParticle p = cam.AddComponent<CameraParticle>();
        // The camera particle point is placed 0.5 along the camera's z.
        p.m_cameraPoint = Child(cam, "CameraParticlePoint", 0, 0, 0.5f);
        p.m_cameraParticlePrefab = Particle("CameraRain");
    }

    /// <summary>
    /// The city's cannon model under the battle base: a CityShootShellDelegate whose "headquarter_fire" state
    /// fires both barrels through CityShootEvent.
    /// </summary>
    static GameObject MakeCityCannon(Transform battleBase)
    {
        return Make("CityCannon", battleBase, go =>
        {
            CityShootShellDelegate d = go.AddComponent<CityShootShellDelegate>();
            d.m_shootPoints = new[] { Make("CannonPoint", go.transform).gameObject };
            d.m_cityShootAnim = go.AddComponent<Animator>();
            d.m_cityShootAnim.AddState("headquarter_idle", 1f, true);
            // One fire plays two CityShootEvent calls, index 0 at 0.1 seconds and index 1 at 0.3,
            // against a single listed cannon point.
            d.m_cityShootAnim.AddState("headquarter_fire", 0.6f, Event("CityShootEvent", 0.1f, 0), Event("CityShootEvent", 0.3f, 1));
            d.m_cityShootAnim.AddTransition("headquarter_fire", "headquarter_idle");
        });
    }
}
