/*
 * Flies a pooled missile on a parabola from a launch point down to a ground impact point, then
 * deals damage or shows a miss. Awake creates three particle children and hooks the pool's spawn
 * and despawn events. Init must run on each reuse to set the target, flight time and fall rate,
 * and to enable flight. Update then moves the missile each frame, after CheckTarget has had a
 * chance to turn the shot into a miss or remove it.
 */
using System;
using UnityEngine;

public class SkillMissileOld : MonoBehaviour
{
    private GameObject miss_particle;
    private GameObject hit_particle;
    private GameObject follow_particle;
    public GameObject miss_p_prefab;
    public GameObject hit_p_prefab;
    public GameObject follow_p_prefab;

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

    public void OnSpawn(System.Object sender, System.EventArgs e)
    {
        m_t = 0;
    }

    public void OnDespawn(System.Object sender, System.EventArgs e)
    {
        GameUtils.SetVisible(mytransform.FindChild("Ballistic").gameObject, true);
        miss_particle.particleSystem.Stop();
        hit_particle.particleSystem.Stop();
        follow_particle.particleSystem.Stop();
    }

    void Awake()
    {
        miss_particle = Instantiate(miss_p_prefab) as GameObject;
        miss_particle.particleSystem.Stop();
        miss_particle.transform.parent = this.transform;

        hit_particle = Instantiate(hit_p_prefab) as GameObject;
        hit_particle.particleSystem.Stop();
        hit_particle.transform.parent = this.transform;

        follow_particle = Instantiate(follow_p_prefab) as GameObject;
        follow_particle.transform.parent = this.transform;
        follow_particle.particleSystem.Stop();

        mytransform = transform;

        GetComponent<PoolObject>().Spawned += new EventHandler(OnSpawn);
        GetComponent<PoolObject>().Despawned += new EventHandler(OnDespawn);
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
        // Tested again because CheckTarget may have despawned the missile and cleared the flag.
        if (!isEnable)
            return;

        m_t = m_t + Time.deltaTime;
        mytransform.Translate(flyforward * m_speed * Time.deltaTime, Space.World);
        // Height follows y = startY + vSpeed·t + vAcc·t²/2. Example: startY 10, vSpeed 0, vAcc -5
        // gives 7.5 at t = 1 and 0 at t = 2, the end of a 2 s flight.
        float heightTemp = startY + m_vSpeed * m_t + m_t * m_t * m_vAcc * 0.5f;
        float pitchValue = Mathf.Atan((m_vSpeed + m_t * m_vAcc) / m_speed) * Mathf.Rad2Deg;
        mytransform.position = new Vector3(mytransform.position.x, heightTemp, mytransform.position.z);

        Vector3 angleTemp = new Vector3(-pitchValue, mytransform.rotation.eulerAngles.y, mytransform.rotation.eulerAngles.z);
        Quaternion wantedRotation = Quaternion.Euler(angleTemp);
        mytransform.rotation = wantedRotation;

        if (m_t >= m_lifetime)
        {
            isEnable = false;
            PoolManager.Despawn(gameObject, 1.5f);
            GameUtils.SetVisible(gameObject.transform.FindChild("Ballistic").gameObject, false);
            follow_particle.particleSystem.Stop();
            float tProb = UnityEngine.Random.value;
            // Negative damage or a forced miss shows the miss effect just above the ground at the
            // impact point; otherwise the stored target loses m_damage hp.
            if (m_damage < 0 || isForceMiss)
            {
                miss_particle.transform.position = GameUtils.GetVector3AssinHeight(m_impactPoint, 0.1f);
                miss_particle.particleSystem.Play();
                SoundManager.PlayRandom2DSound("sfx_bat_hit_miss_big", false, 6);
            }
            else
            {
                enemyCombat.addHp(-m_damage, true);
                hit_particle.transform.position = enemyCombat.m_hurtPoint.transform.position;
                hit_particle.particleSystem.Play();
                SoundManager.PlayRandom2DSound("sfx_bat_missile_support_explosion", false, 4);
            }
        }
    }

    void CheckTarget()
    {
        if (isForceMiss)
            return;

        // A lost or dead target turns the shot into a miss: the missile still flies to its impact
        // point, but no damage is dealt.
        if (m_target == null || enemyCombat == null || !enemyCombat.isAlive())
        {
            isForceMiss = true;
        }

        // If the target has an ObjectZoom that reports it invisible, the missile is removed at
        // once with no impact effect.
        if (m_target && m_target.GetComponent<ObjectZoom>() && !m_target.GetComponent<ObjectZoom>().isVisible)
        {
            isEnable = false;
            PoolManager.Despawn(gameObject);
        }
    }

    public void Init(Vector3 startPos, Transform target, float speed, int damage)
    {
        if (target == null)//如果要打的船已经不存在 则直接回收自己
        {
            PoolManager.Despawn(gameObject);
            return;
        }

        m_vSpeed = 0;
        m_hAcc = 0.5f;
        m_speed = speed;
        transform.position = startPos;

        Vector2 random = UnityEngine.Random.insideUnitCircle;
        // Positive damage aims at the target's ground point. Zero or negative damage aims at a
        // point up to 0.25 units away (the unit circle divided by 4), so misses land beside the
        // ship.
        if (damage > 0)
            m_impactPoint = GameUtils.GetVector3NoHeight(target.position);
        else
            m_impactPoint.Set(target.position.x + random.x / 4, 0, target.position.z + random.y / 4);
        // Aiming at the impact point raised to the missile's own height keeps forward horizontal,
        // which the separate height formula relies on.
        transform.LookAt(GameUtils.GetVector3AssinHeight(m_impactPoint, transform.position.y));

        m_target = target;
        mytransform = transform;

        m_lifetime = (GameUtils.GetVector3AssinHeight(m_impactPoint, transform.position.y) - startPos).magnitude / m_speed;
        // Chosen so height reaches 0 exactly at m_lifetime: 0 = y0 + a·T²/2 gives a = -2·y0/T².
        // For example, y0 10 and T 2 give -5.
        m_vAcc = -(transform.position.y * 2) / (m_lifetime * m_lifetime);
        isEnable = true;

        flyforward = transform.forward.normalized;
        startY = transform.position.y;

        m_damage = damage;

        // Cleared on every launch because the flag persists on the pooled instance, and
        // CheckTarget returns early while it is set.
        isForceMiss = false;

        enemyCombat = m_target.GetComponent<CombatComponent>();

        follow_particle.particleSystem.Play();
    }
}
