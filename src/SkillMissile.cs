/*
 * Drives a pooled skill missile that drops onto an impact point and damages a list of units. Awake
 * creates the miss, hit and trail effects as children and hooks the pool's spawn and despawn
 * events, which clear the per-flight state. Init places and arms the missile, and the caller fills
 * enemyCombat and m_damage as parallel lists. Update waits out the start delay, checks each frame
 * that the target is still valid, and moves the missile. On arrival, it either damages every
 * listed unit or falls back to a miss.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillMissile : MonoBehaviour
{
    GameObject miss_particle;
    GameObject hit_particle;
    public GameObject miss_p_prefab;
    public GameObject hit_p_prefab;
	public GameObject follow_p_prefab;

    Transform m_target;
    Vector3 m_impactPoint;
    float m_lifetime;
    float m_t;
	
	Transform mytransform;
	bool isEnable;
	float waitTime;
	
	
	Vector3 flyforward;
	Vector3 m_startPos;
	
	float m_speed;
	public float m_vAcc;
	public float m_hAcc;
    public List<CombatComponent> enemyCombat;
    /// <summary>
    /// Parallel to enemyCombat: m_damage[i] is the damage for enemyCombat[i], so this list needs at
    /// least as many entries.
    /// </summary>
    public List<int> m_damage;

    public bool isForceMiss;

    GameObject m_trail;
    bool needEableTrail = false;
    GameObject m_skillMissileMesh;
    bool m_needExplode;

    public TrailRenderer m_trailRender;

    /// <summary>
    /// Resets the flight state when the pool hands the missile out; isEnable is left alone until
    /// Init sets it.
    /// </summary>
    public void OnSpawn(System.Object sender, System.EventArgs e)
    {
        m_t = 0; 
        m_trail.particleSystem.Stop();
        m_trailRender.enabled = false;
        waitTime = 0;
        ResetTargetDamage();
        m_needExplode = false;
    }
    public void OnDespawn(System.Object sender, System.EventArgs e)
    {
        waitTime = 0;
        m_trail.particleSystem.Stop();
        m_trailRender.enabled = false;
        miss_particle.particleSystem.Stop();
        hit_particle.particleSystem.Stop();
        // The mesh hidden at impact is shown again so the next flight starts visible.
        GameUtils.SetVisible(m_skillMissileMesh, true);
        ResetTargetDamage();
        m_needExplode = false;
       
    }

    void ResetTargetDamage()
    {
        enemyCombat.Clear();
        m_damage.Clear();
    }

    void Awake()
    {
        miss_particle = (GameObject.Instantiate(miss_p_prefab, transform.position, transform.rotation) as GameObject);
        miss_particle.particleSystem.Stop();
        miss_particle.transform.parent = transform;

        hit_particle = (GameObject.Instantiate(hit_p_prefab, transform.position, transform.rotation) as GameObject);
        hit_particle.particleSystem.Stop();
        hit_particle.transform.parent = transform;

        m_trail = (GameObject.Instantiate(follow_p_prefab, transform.position, transform.rotation) as GameObject);
        m_trail.particleSystem.Stop();
        m_trail.transform.parent = transform;

		
		mytransform = transform;


        GetComponent<PoolObject>().Spawned += new System.EventHandler(OnSpawn);
        GetComponent<PoolObject>().Despawned += new System.EventHandler(OnDespawn);

        m_trail.particleSystem.Stop();
        m_trailRender.enabled = false;

        ResetTargetDamage();



        // The missile mesh is the child named AttackTheLessOne2; Awake needs that child, plus the
        // PoolObject component and the trail renderer.
        m_skillMissileMesh = mytransform.FindChild("AttackTheLessOne2").gameObject;
        m_needExplode = false;
    }

    void Start()
    {

    }

    void Update()
    {
        if (!isEnable)
        {  return; }
        // The launch delay holds the missile still and does not count toward its flight time.
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            return;
        }
        waitTime = 0;
        CheckTarget();
        // CheckTarget may have despawned the missile, and in that case movement stops here.
        if (!isEnable)
        {  return; }

        m_t += Time.deltaTime;

        mytransform.Translate(flyforward * m_speed * Time.deltaTime, Space.World);
		// On arrival, the missile is disabled, despawned and its mesh hidden. Setting isEnable to
		// false keeps this block from running twice.
		if (m_t >= m_lifetime)
        {
            isEnable = false;
            PoolManager.Despawn(gameObject, 5);
            m_trail.particleSystem.Stop();
            m_trailRender.enabled = false;
            transform.eulerAngles = Vector3.zero;

            GameUtils.SetVisible(m_skillMissileMesh, false);
            float tProb = Random.value;
            // A forced miss deals no damage. It plays only the miss sound, plus the explosion when
            // one was requested.
            if (isForceMiss)
            {
                hit_particle.transform.position = GameUtils.GetVector3AssinHeight(m_impactPoint, 0.1f);
                if (m_needExplode)
                {
                    SoundManager.Play2DSound("sfx_hero_skill_1_sergeant_palis_impact", false);
                    hit_particle.particleSystem.Play();
                }
                SoundManager.PlayRandom2DSound("sfx_bat_hit_miss_big", false, 6);

            }
            else
            {
                HurtEnemys();
                hit_particle.transform.position = GameUtils.GetVector3AssinHeight(m_impactPoint,0.1f);
                if (m_needExplode)
                {
                    hit_particle.particleSystem.Play();
                    SoundManager.Play2DSound("sfx_hero_skill_1_sergeant_palis_impact", false);
                }

            }


        }
    }

    void CheckTarget()
    {

        if (isForceMiss) { return; }

        // Once set, a forced miss holds for the rest of the flight. A missing target, or a list
        // with no living unit (including an empty list), turns the hit into a miss.
        if (m_target == null || !CheckEnemysAlive() )
        {
            isForceMiss = true;
        }

        // A target whose ObjectZoom reports it hidden ends the flight at once, with no impact
        // effect and no damage.
        if (m_target && m_target.GetComponent<ObjectZoom>() && m_target.GetComponent<ObjectZoom>().isVisible == false)
        {
            m_trail.particleSystem.Stop();
            m_trailRender.enabled = false;
            isEnable = false;
            PoolManager.Despawn(gameObject);
        }
    }

    bool CheckEnemysAlive()
    {
        bool enemyalive = false;

        for (int i = 0; i < enemyCombat.Count; i++)
        {
            // Null and dead entries are skipped, so any single living unit keeps the hit.
            if (enemyCombat[i] == null || !enemyCombat[i].isAlive())
            {
                continue;
            }
            enemyalive = true;
        }
        return enemyalive;
    }

    void HurtEnemys()
    {
        for (int i = 0; i < enemyCombat.Count; i++)
        {
            if (enemyCombat[i] != null)
            {
                enemyCombat[i].addHp(-m_damage[i], true);
            }
        }
    }

    public void Init(Vector3 startPos, Transform target, float speed, bool isMain, Vector3 targetPosition, float waittime, bool needExplode = false)
    {
        // Without a target, the missile goes straight back to the pool.
        if (target == null) { PoolManager.Despawn(gameObject); return; }
        m_hAcc = 0.5f;
		
		m_speed = speed;
		
		transform.position = startPos;
		m_startPos = startPos;


        Vector2 random = Random.insideUnitCircle;
        if (isMain)
        {
            // A main missile lands on the given position with its height removed; any other lands
            // under the target's current position at height 0.
            m_impactPoint = GameUtils.GetVector3NoHeight(targetPosition);
        }
        else
        {
            m_impactPoint.Set(target.position.x, 0, target.position.z);
        }

        // The flight starts from GetVector3AssinHeight(m_impactPoint, 4), aimed at the impact
        // point. Flight time is that distance divided by speed, so a distance of 4 at speed 8
        // lasts 0.5 seconds.
        transform.position = GameUtils.GetVector3AssinHeight(m_impactPoint, 4);
		m_startPos = transform.position;
		transform.LookAt(m_impactPoint);
		
		m_target = target;
		
		mytransform = transform;
		
		m_lifetime = (m_impactPoint - m_startPos).magnitude / m_speed;
		
		flyforward = (m_impactPoint - m_startPos).normalized;
		
		isEnable = true;

        // Each flight starts as a hit; CheckTarget turns it into a miss if the target is lost.
        isForceMiss = false;
        m_trailRender.enabled = true;
        m_trail.particleSystem.Play();
        waitTime = waittime;
        m_needExplode = needExplode;
    }
}
