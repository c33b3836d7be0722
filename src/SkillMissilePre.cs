/*
 * Drives a launcher effect that fires one pooled SkillMissile per mount. Init places the launcher,
 * starts the Animator state SkillMissilePoint, shows the model and starts the trails.
 * ShootSkillMissile then spawns a missile at the given mount, aimed at the enemies listed in
 * m_target. Each mount owns a trail and an acceleration trail created once in Awake. The target
 * and damage lists are cleared on awake, spawn and despawn, so they must be filled after each
 * spawn and before shooting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillMissilePre : MonoBehaviour
{
    /// <summary>
    /// Parallel to m_damage: entry i of each belongs to the same enemy, and ShootSkillMissile reads
    /// them by the same index.
    /// </summary>
    public List<Transform> m_target;
    public List<int> m_damage;
    public GameObject m_trailPrefab;
    public GameObject m_trailAccPrefab;

    private GameObject[] m_trail;
    private GameObject[] m_trailAcc;
    public Transform[] m_missiles;
    public Animator m_shootPre;
    public float m_speed;
    bool needEableTrail;

    BattleObjCreator m_shipCreator;
    bool m_aimAtAttackers;

    /// <summary>
    /// Static, so one shared parent holds the fired missiles of every launcher; it is created by
    /// the first launcher to wake.
    /// </summary>
    static GameObject allSkillMissile;
    
    public void OnSpawn(System.Object sender, System.EventArgs e)
    {
        InitTrailAcc();
        SetAllTrailEnable(false);
        ResetTargetDamage();
    }

    public void OnDespawn(System.Object sender, System.EventArgs e)
    {
        m_shootPre.enabled = false;
        ResetTargetDamage();
    }

    void Awake()
    {
        GetComponent<PoolObject>().Spawned += new EventHandler(OnSpawn);
        GetComponent<PoolObject>().Despawned += new EventHandler(OnDespawn);
        // Must run before InitTrailAcc and SetAllTrailEnable, which loop over the arrays it
        // allocates.
        InitTrailAndTrailAccParticle();
        InitTrailAcc();
        SetAllTrailEnable(false);

        // Parks the Animator in its Stop state and then disables it until Init turns it back on.
        m_shootPre.Play("Stop");
        m_shootPre.enabled = false;
        ResetTargetDamage();

        if (allSkillMissile == null)
        {
            allSkillMissile = new GameObject("AllSkillMissile");
        }
    }

    void InitTrailAndTrailAccParticle()
    {
        m_trail = new GameObject[m_missiles.Length];
        m_trailAcc = new GameObject[m_missiles.Length];
        for (int i = 0; i < m_missiles.Length; i++)
        {
            m_trail[i] = Instantiate(m_trailPrefab) as GameObject;
            m_trail[i].transform.parent = this.m_missiles[i].transform;
            m_trailAcc[i] = Instantiate(m_trailAccPrefab) as GameObject;
            m_trailAcc[i].transform.parent = this.m_missiles[i].transform;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void ResetTargetDamage()
    {
        m_target.Clear();
        m_damage.Clear();
    }

    void SetAllMissileVisible(bool b)
    {
        GameUtils.SetVisible(this.transform.gameObject, b);
    }

    void SetAllTrailEnable(bool b)
    {
        for (int i = 0; i < m_trail.Length; i++)
        {
            if (b)
                m_trail[i].particleSystem.Play();
            else
                m_trail[i].particleSystem.Stop();
        }
    }

    void InitTrailAcc()
    {
        for (int i = 0; i < m_trailAcc.Length; i++)
        {
            m_trailAcc[i].particleSystem.Stop();
        }
    }


    public void Init(Transform startTrans, BattleObjCreator shipcreator, bool isattacker)
    {
        transform.position = startTrans.position;
        transform.rotation = startTrans.rotation;
        m_shootPre.enabled = true;
        m_shootPre.Play("SkillMissilePoint");
        SetAllTrailEnable(true);
        SetAllMissileVisible(true);
        m_shipCreator = shipcreator;
        // A launcher for the attacker aims at DefendPos below, and one for the defender at
        // AttackPos.
        m_aimAtAttackers = !isattacker;

        SoundManager.Play2DSound("sfx_hero_skill_1_sergeant_palis_attack", false);
    }

    public void DespawnByAnim()//技能完成0.5秒后回收
    {
        InitTrailAcc();
        SetAllTrailEnable(false);
        m_shootPre.Play("Stop");
        SetAllMissileVisible(false);
        PoolManager.Despawn(gameObject,0.5f);
    }

    /// <summary>
    /// 发射一枚技能导弹 无存活目标则直接回收
    /// </summary>
    /// <param name="index">导弹序号</param>
    public void ShootSkillMissile(int index)
    {
        int offpos = 0;

        GameObject boatSkillObj = PoolManager.Spawn("skillmissile");
        boatSkillObj.transform.position = this.m_missiles[index].position;
        boatSkillObj.transform.parent = allSkillMissile.transform;

		SkillMissile skillmissile = boatSkillObj.GetComponent<SkillMissile>();

        // Only live targets are copied, each with its damage at the same index; a destroyed enemy
        // reads as null and is skipped.
        for (int i = 0; i < m_target.Count; i++)
        {
            if (m_target[i] != null)
            {
                skillmissile.enemyCombat.Add(m_target[i].GetComponent<CombatComponent>());
                skillmissile.m_damage.Add(m_damage[i]);
            }
        }
        // With no live target, the new missile goes straight back to the pool and nothing is
        // fired.
        if (skillmissile.enemyCombat.Count == 0)
        {
            PoolManager.Despawn(boatSkillObj);
            return;
        }

        bool isMain = false;
        // More than one target marks the shot as main. If the first target's position index is
        // above 11, the aim slots come from the second block, offset by 12.
        if (skillmissile.enemyCombat.Count > 1)
        {
            isMain = true;
            if (skillmissile.enemyCombat[0].m_posIndex > 11)
                offpos = 12;
        }

         // Random.Range with ints excludes the upper bound, so every copied target can be picked;
         // with three targets the index is 0 to 2.
         Transform targetTransform= skillmissile.enemyCombat[UnityEngine.Random.Range(0, skillmissile.enemyCombat.Count)].transform;

        Vector3 mapPos = Vector3.zero;
        // Mount 0 aims at slot 3, mount 1 at the midpoint of slots 0 and 1, and mount 2 at the
        // midpoint of slots 1 and 2. With offpos 12, mount 1 uses slots 12 and 13; any other index
        // leaves mapPos at zero.
        if (index == 0)
        {
            if (m_aimAtAttackers)
                mapPos = m_shipCreator.AttackPos[3 + offpos].position;
            else
                mapPos = m_shipCreator.DefendPos[3 + offpos].position;
        }
        else if(index == 1)
        {
            if (m_aimAtAttackers)
                mapPos = (m_shipCreator.AttackPos[0 + offpos].position + m_shipCreator.AttackPos[1 + offpos].position) / 2;
            else
                mapPos = (m_shipCreator.DefendPos[0 + offpos].position + m_shipCreator.DefendPos[1 + offpos].position) / 2;
        }
        else if (index == 2)
        {
            if (m_aimAtAttackers)
                mapPos = (m_shipCreator.AttackPos[2 + offpos].position + m_shipCreator.AttackPos[1 + offpos].position) / 2;
            else
                mapPos = (m_shipCreator.DefendPos[2 + offpos].position + m_shipCreator.DefendPos[1 + offpos].position) / 2;
        }

        
        // The sixth argument is (index + 1) × 0.2, so 0.2, 0.4 and 0.6 for mounts 0 to 2; only
        // mount 0 passes true as the last argument.
        if (index == 0)
            skillmissile.Init(m_missiles[index].position, targetTransform, m_speed, isMain, mapPos,(index+1)*0.2f, true);
        else
            skillmissile.Init(m_missiles[index].position, targetTransform, m_speed, isMain, mapPos, (index + 1) * 0.2f, false); 
    }

    public void ShakeCamera()
    {
        Camera.main.GetComponent<ShakeCamera>().StartShake();
    }

    public void StartCameraParticle()
    {
        Camera.main.GetComponent<CameraParticle>().StartCameraParticle();
    }

    public void SetTrailAcc(int index)
    {
        // index must be a valid mount index, since m_trailAcc was built with one entry per
        // m_missiles element.
        m_trailAcc[index].particleSystem.Play();
    }
}
