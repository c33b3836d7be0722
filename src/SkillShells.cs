/*
 * Flies a pooled shell in an arc from a sideways-offset launch point to a target's ground point.
 * The mesh grows and shrinks on the way, and on landing the shell deals damage and, when asked, an
 * explosion over a list of targets. Awake creates the miss, hit and follow particles and finds the
 * randomAttackOne mesh. Init must run on each reuse to set speed, lift, offset, scale range and
 * the explosion flag, and to enable flight. Update moves and scales the shell each frame, after
 * CheckTarget may turn it into a miss or remove it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillShells : MonoBehaviour
{
    private GameObject miss_particle;
    private GameObject hit_particle;
    private GameObject follow_particle;
    public GameObject miss_p_prefab;
    public GameObject hit_p_prefab;
    public GameObject follow_p_prefab;
    public Transform follow_p_point;

    CombatComponent enemyCombat;

    Transform m_target;
    Vector3 m_impactPoint;

    float m_vSpeed;
    float m_lifetime;
    float m_t;
    Transform mytransform;
    bool isEnable;

    float startY;
    Vector3 flyforward;
    float m_speed;

    public float m_vAcc;
    public float m_hAcc;
    public int m_damage;
    public bool isForceMiss;


    public Animator m_rotateAnim;
    /// <summary>
    /// Default of 50 is set in Awake; Init overwrites it with its scaleMax argument.
    /// </summary>
    public float m_scaleMax;
    public float m_xoff;
    private bool m_needExplode;
    /// <summary>
    /// Mesh scale at launch and at landing: 1 for attacker shells and 2 for defender shells, set in
    /// Init.
    /// </summary>
    private float m_scaleMin;

    GameObject m_skillshellMesh;

    /// <summary>
    /// Parallel to m_damages and used only by ProcessDamage; entries are read by the same index.
    /// </summary>
    public List<Transform> m_targets;
    public List<int> m_damages;

    public void OnSpawn(System.Object sender, System.EventArgs e)
    {
        m_t = 0;
        m_needExplode = false;
    }

    public void OnDespawn(System.Object sender, System.EventArgs e)
    {
        miss_particle.particleSystem.Stop();
        hit_particle.particleSystem.Stop();
        m_rotateAnim.enabled = false;
        follow_particle.particleSystem.Stop();
        GameUtils.SetVisible(m_skillshellMesh, true);
        m_needExplode = false;
    }

    void Awake()
    {
        miss_particle = Instantiate(miss_p_prefab, transform.position, transform.rotation) as GameObject;
        miss_particle.particleSystem.Stop();
        miss_particle.transform.parent = this.transform;

        hit_particle = Instantiate(hit_p_prefab, transform.position, transform.rotation) as GameObject;
        hit_particle.particleSystem.Stop();
        hit_particle.transform.parent = this.transform;

        follow_particle = Instantiate(follow_p_prefab, follow_p_point.position, follow_p_point.rotation) as GameObject;
        follow_particle.transform.parent = follow_p_point;
        follow_particle.particleSystem.Stop();

        mytransform = transform;

        GetComponent<PoolObject>().Spawned += new EventHandler(OnSpawn);
        GetComponent<PoolObject>().Despawned += new EventHandler(OnDespawn);

        m_scaleMax = 50.0f;
        m_needExplode = false;
        m_skillshellMesh = mytransform.FindChild("randomAttackOne").gameObject;
        m_rotateAnim.enabled = false;
    }

    void SetScale(float timeper)
    {
        // Clamped so the last frame, where m_t may overshoot m_lifetime, ends at the minimum scale
        // instead of going below it.
        if (timeper > 1)
            timeper = 1;
        // Triangle curve running from 0 at launch to 1 at mid-flight and back to 0 at landing.
        // Example: min 1, max 50 and progress 0.25 give 1 + 0.5 × 49 = 25.5; progress 0.5 gives
        // 50.
        float scalevalue = m_scaleMin + ((0.5f - Mathf.Abs(0.5f - timeper)) / 0.5f * (m_scaleMax - m_scaleMin));
        m_skillshellMesh.transform.localScale = new Vector3(scalevalue, scalevalue, scalevalue);  
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!isEnable)
            return;
        CheckTarget();
        if (!isEnable)
            return;

        m_t = m_t + Time.deltaTime;
        mytransform.Translate(flyforward * m_speed * Time.deltaTime, Space.World);
        float heightTemp = startY + m_vSpeed * m_t + m_t * m_t * m_vAcc * 0.5f;
        float pitchValue = Mathf.Atan((m_vSpeed + m_t * m_vAcc) / m_speed) * Mathf.Rad2Deg;
        mytransform.position = new Vector3(mytransform.position.x, heightTemp, mytransform.position.z);

        SetScale(m_t / m_lifetime);

        if (m_t >= m_lifetime)
        {
            isEnable = false;
            // Despawn is delayed 4 s so the particles parented to this object can play out.
            PoolManager.Despawn(gameObject,4);
            follow_particle.particleSystem.Stop();
            GameUtils.SetVisible(m_skillshellMesh, false);
            // Rotation is zeroed and the spin animation is sent to its stop state, so a reused
            // shell starts unrotated.
            transform.eulerAngles = Vector3.zero;
            m_rotateAnim.Play("stop");
            float tProb = UnityEngine.Random.value;
            // On a miss only the miss effect is placed; the explosion, sound and particles happen
            // only when m_needExplode is set.
            if (m_damage < 0 || isForceMiss)
            {
                miss_particle.transform.position = GameUtils.GetVector3AssinHeight(m_impactPoint, 0.1f);
                if (m_needExplode)
                {
                    ProcessDamage();
                    SoundManager.Play2DSound("sfx_hero_skill_1_colonel_andrew_impact", false);
                    miss_particle.particleSystem.Play();
                }
            }
            else
            {
                // The primary target always takes m_damage here. With m_needExplode, ProcessDamage
                // then also applies each m_damages entry to its m_targets entry.
                enemyCombat.addHp(-m_damage, true);
                hit_particle.transform.position = enemyCombat.m_hurtPoint.transform.position;
                if (m_needExplode)
                {
                    ProcessDamage();
                    SoundManager.Play2DSound("sfx_hero_skill_1_colonel_andrew_impact", false);
                    hit_particle.particleSystem.Play();
                }
            }
        }
    }

    void ProcessDamage()
    {
        // An entry is skipped if its transform is gone or has no CombatComponent; damage is
        // applied as a negative hp delta.
        for (int i = 0; i < m_targets.Count; i++)
        {
            if (m_targets[i] != null &&
                m_targets[i].GetComponent<CombatComponent>() != null)
            {
                m_targets[i].GetComponent<CombatComponent>().addHp(-m_damages[i], true);
            }
        }
    }

    void CheckTarget()
    {
        if (isForceMiss)
            return;

        if (m_target == null || enemyCombat == null || !enemyCombat.isAlive())
        {
            isForceMiss = true;
        }

        if (m_target && m_target.GetComponent<ObjectZoom>() && !m_target.GetComponent<ObjectZoom>().isVisible)
        {
            isEnable = false;
            PoolManager.Despawn(gameObject);
        }
    }

    public void Init(Vector3 startPos, Transform target, float speed, int damage, float vSpeed,float scaleMax,float xoff,bool needExplode,bool isattacker)
    {
        if (target == null)//如果要打的船已经不存在 则直接回收自己
        {
            PoolManager.Despawn(gameObject);
            return;
        }

        m_vSpeed = vSpeed;
        m_speed = speed;
        m_xoff = xoff;
        transform.position = startPos;
        m_impactPoint = GameUtils.GetVector3NoHeight(target.position);
        transform.LookAt(GameUtils.GetVector3AssinHeight(m_impactPoint, transform.position.y));
        // The launch point is shifted sideways by xoff along the facing direction's right, then
        // the shell re-aims from there. Shells with different offsets therefore converge on the
        // same impact point.
        transform.position = transform.position + transform.right * xoff;
        m_scaleMax = scaleMax;

        Vector2 random = UnityEngine.Random.insideUnitCircle;
        transform.LookAt(GameUtils.GetVector3AssinHeight(m_impactPoint, transform.position.y));

        m_target = target;
        mytransform = transform;

        m_lifetime = (GameUtils.GetVector3AssinHeight(m_impactPoint, transform.position.y) - transform.position).magnitude / m_speed;
        // Chosen so height is 0 at m_lifetime: y0 + v·T + a·T²/2 = 0. Example: y0 5, vSpeed 10 and
        // T 2 give a = -2·25/4 = -12.5, so height is 8.75 at t = 1 and 0 at t = 2.
        m_vAcc = -((transform.position.y + m_vSpeed * m_lifetime) * 2) / (m_lifetime * m_lifetime);
        isEnable = true;

        flyforward = transform.forward.normalized;
        startY = transform.position.y;

        m_damage = damage;

        isForceMiss = false;

        enemyCombat = m_target.GetComponent<CombatComponent>();
        m_rotateAnim.enabled = true;
        m_rotateAnim.Play("randomAttackOne");

        follow_particle.particleSystem.Play();

        m_needExplode = needExplode;

        if (isattacker)
        {
            m_scaleMin = 1;
        }
        else
        {
            m_scaleMin = 2;
        }
        SoundManager.Play2DSound("sfx_hero_skill_1_colonel_andrew_attack", false);
    }
}
