/*
 * Manages timed shields and skill effects on a battle unit. One shield is an animated object under
 * m_shieldPoint1, started by StartNewShield1 and closed by StopNewShield1 or by its own timer. The
 * other is a set of three particle effects created by InitShield, started by OpenShield and ended
 * by UpdateShield through SetShieldDamage. Both shields share needUpdateShield and m_shieldTime,
 * so starting one resets the timer of the other. InitSkill and InitSkillGroup attach a skill
 * particle and place the object, while Update counts down the skill's lifetime and the animated
 * shield.
 */
using UnityEngine;

public class SkillComponent : MonoBehaviour
{
    float m_lifeTime;
    Transform m_skillParticle;

    int m_skillType;

    BattleObjCreator shipCreator;

    bool needUpdateSkill;

	//shield
    public Transform m_Shield;
    public Transform m_ShieldAttacked;
    public Transform m_ShieldDamage;
    float m_shieldTime = 0f;
    float m_animTime = 0f;
    public bool needUpdateShield;
    CombatComponent m_combat;
    MonsterChangeMat m_monsterCM;

    public Transform m_shieldPoint1;
    public GameObject m_shieldAnim1;
    GameObject m_shieldAnimObj1;
    public GameObject m_p_shieldParticle;
    GameObject m_shieldParticle;

    void Awake()
    {
        m_combat = GetComponent<CombatComponent>();
        m_monsterCM = GetComponent<MonsterChangeMat>();
        m_animTime = -1f;

        needUpdateShield = false;

        // The animated shield object is created once, and only when a shield point is assigned;
        // without it, StartNewShield1 and UpdateNewShield return early.
        if (m_shieldAnimObj1 == null && m_shieldPoint1 != null)
		{
            m_shieldAnimObj1 = (GameObject.Instantiate(m_shieldAnim1, m_shieldPoint1.position, m_shieldPoint1.rotation) as GameObject);
            m_shieldAnimObj1.transform.localScale = m_shieldPoint1.transform.localScale;
            m_shieldAnimObj1.transform.parent = m_shieldPoint1;
		}

    }

    public void StartNewShield1(float time)
    {
        if (m_shieldAnimObj1 == null)
        {
            return;
        }
        // The shield lasts time seconds, counted down by UpdateNewShield from Update.
        m_shieldTime = time;
        m_animTime = 1.5f;
        m_shieldAnimObj1.GetComponent<Animator>().Play("BattleAppear");
        needUpdateShield = true;

        // The ground particle is made once, just above the unit, and left stopped. EndNewShield
        // stops it and expects it to exist, so StartNewShield1 must have run first.
        if (m_shieldParticle == null)
        {
            m_shieldParticle = (GameObject.Instantiate(m_p_shieldParticle, GameUtils.GetVector3AssinHeight(transform.position,0.05f), transform.rotation) as GameObject);
            m_shieldParticle.transform.parent = transform;
            m_shieldParticle.particleSystem.Stop();
        }
    }

    public void StopNewShield1()
    {
        // Clearing the flag first makes repeat calls do nothing, and the disappear animation plays
        // only for a shield still running. SkillBallLighting calls this when its ball appears.
        if (needUpdateShield)
        {
            needUpdateShield = false;
            if (m_shieldAnimObj1 != null)
                m_shieldAnimObj1.GetComponent<Animator>().Play("BattleDisappear");
        }

    }

    public void UpdateNewShield()
    {
        // Only a unit with the shield animation object runs this shield; a shield that OpenShield
        // started is advanced by UpdateShield.
        if (!needUpdateShield || m_shieldAnimObj1 == null)
        {
            return;
        }

        m_shieldTime -= Time.deltaTime;
        // For example, a 3-second shield expires on the first frame where the accumulated frame
        // times reach 3.
        if (m_shieldTime <= 0)
        {
            needUpdateShield = false;
            m_shieldAnimObj1.GetComponent<Animator>().Play("BattleDisappear");
            return;
        }

    }

    public void EndNewShield()
    {
		
        // Restores the unit's material: the monster material for monsters, the default one
        // otherwise.
        if (m_combat.isMonster())
        {

            m_monsterCM.ChangeToMonsterMat();

        }
        else
        {
            m_monsterCM.ChangeToDefaultMat();
        }

        m_shieldParticle.particleSystem.Stop();
    }

    void Start()
    {

    }

    void Update()
    {
        UpdateNewShield();
        UpdateSkill();
    }

    public void InitShield(GameObject shield, GameObject shieldattacker, GameObject shielddamage)
    {
        // Runs only once per unit, so later calls with other prefabs are ignored. All three
        // effects start stopped and the shield timer is cleared.
        if (m_Shield == null)
        {
            m_Shield = (GameObject.Instantiate(shield, transform.position, transform.rotation) as GameObject).transform;
            m_ShieldAttacked = (GameObject.Instantiate(shieldattacker, transform.position, transform.rotation) as GameObject).transform;
            m_ShieldDamage = (GameObject.Instantiate(shielddamage, transform.position, transform.rotation) as GameObject).transform;
            m_Shield.position = transform.position;
            m_ShieldAttacked.position = transform.position;
            m_ShieldDamage.position = transform.position;
            Debug.Log(m_Shield.eulerAngles);

            m_Shield.parent = transform;
            m_ShieldAttacked.parent = transform;
            m_ShieldDamage.parent = transform;

            m_Shield.GetComponent<ParticleSystem>().Stop();
            m_ShieldAttacked.GetComponent<ParticleSystem>().Stop();
            m_ShieldDamage.GetComponent<ParticleSystem>().Stop();
            needUpdateShield = false;
            m_shieldTime = 0;
        }
    }
    public void UpdateShield()
    {
        if (!needUpdateShield)
        { return; }

        // While the shield runs, the three effects are moved onto the unit each call.
        m_Shield.position = transform.position;
        m_ShieldAttacked.position = transform.position;
        m_ShieldDamage.position = transform.position;

        // Expiry is checked before the countdown, so the break effect plays one call after the
        // time reaches zero.
        if (m_shieldTime <= 0)
        {
            SetShieldDamage();
            return;
        }
        m_shieldTime -= Time.deltaTime;
    }


    public void SetShieldDamage()
    {
        // Ends the particle shield: the main and hit effects stop and the damage effect plays. The
        // guard makes it do nothing when no shield is running.
        if (!needUpdateShield) { return; }
        m_Shield.GetComponent<ParticleSystem>().Stop();
        m_ShieldAttacked.GetComponent<ParticleSystem>().Stop();

        m_ShieldDamage.GetComponent<ParticleSystem>().Play();

        needUpdateShield = false;
        m_shieldTime = 0;
    }

    public void ShieldAttacked()
    {
        // Plays the hit effect whenever the shield effects exist, whether or not a shield is
        // running.
        if (m_Shield)
        {
            m_ShieldAttacked.GetComponent<ParticleSystem>().Play();
        }
    }
    public void OpenShield(float time)
    {
        // Needs InitShield to have run first, since it uses the three effects directly.
        needUpdateShield = true;
        m_shieldTime = time;
        m_Shield.GetComponent<ParticleSystem>().Play();
        m_ShieldAttacked.GetComponent<ParticleSystem>().Stop();
        m_ShieldDamage.GetComponent<ParticleSystem>().Stop();
    }
	
	
	//group skill
	
	
	
    public void InitSkill(int skilltype, float lifetime, GameObject skillparticleprefab, BattleObjCreator boc)
    {
        needUpdateSkill = true;
        m_skillType = skilltype;
        m_lifeTime = lifetime;

        // A new particle is instantiated on every call. A single-target skill attaches it to the
        // unit's hurt point so it follows that point; any other type keeps it under this object.
        m_skillParticle = (GameObject.Instantiate(skillparticleprefab) as GameObject).transform;
        shipCreator = boc;

        if (skilltype == SkillConfig.skillTypeSingle)
        {
            m_skillParticle.position = GetComponent<CombatComponent>().m_hurtPoint.transform.position;
            m_skillParticle.parent = GetComponent<CombatComponent>().m_hurtPoint.transform;
        }
        else
        {
            m_skillParticle.parent = transform;
        }
    }

    public void InitSkillGroup(int skilltype, float lifetime, GameObject skillparticleprefab, BattleObjCreator boc, bool isattacker, int pos)
    {
        Debug.Log(pos);
        InitSkill(skilltype, lifetime, skillparticleprefab, boc);
        // All primary positions share one placement at the center of the primary units on that
        // side. Any other position moves this object onto the unit holding that position.
        if (BattleConfig.isPosPrimary(pos))
        {
            InitPrimaryGroupSkill(isattacker);
        }
        else
        {

            InitGroupSkillPos(isattacker, pos);
        }

    }

    void InitGroupSkillPos(bool isattacker, int pos)
    {

        if (isattacker)
        {
            // The first unit whose m_posIndex matches wins; if none matches, the position is left
            // unchanged.
            for (int i = 0; i < shipCreator.AttackList.Count; i++)
            {
                if (shipCreator.AttackList[i].GetComponent<CombatComponent>().m_posIndex == pos)
                {
                    transform.position = shipCreator.AttackList[i].transform.position;
                    break;
                }

            }
        }
        else
        {
            for (int i = 0; i < shipCreator.DefendList.Count; i++)
            {
                if (shipCreator.DefendList[i].GetComponent<CombatComponent>().m_posIndex == pos)
                {
                    transform.position = shipCreator.DefendList[i].transform.position;
                    break;
                }
            }
        }
    }

    void InitPrimaryGroupSkill(bool isattacker)
    {
        Vector3 pos = Vector3.zero;
        bool isinit = false;
        int count = 0;
        if (isattacker)
        {
            for (int i = 0; i < shipCreator.AttackList.Count; i++)
            {
                if (BattleConfig.isPosPrimary(shipCreator.AttackList[i].GetComponent<CombatComponent>().m_posIndex))
                {
                    // The placement is the average of the primary units' GetVector3NoHeight
                    // positions: two units at x 2 and x 6 place the skill at x 4.
                    pos += GameUtils.GetVector3NoHeight(shipCreator.AttackList[i].transform.position);
                    count++;
                    isinit = true;
                }
            }
        }
        else
        {
            for (int i = 0; i < shipCreator.DefendList.Count; i++)
            {
                if (BattleConfig.isPosPrimary(shipCreator.DefendList[i].GetComponent<CombatComponent>().m_posIndex))
                {
                    pos += GameUtils.GetVector3NoHeight(shipCreator.DefendList[i].transform.position);
                    count++;
                    isinit = true;
                }
            }
        }
        // With no primary unit found, the error is logged and the object moves to Vector3.zero;
        // otherwise count is at least 1, so the division is defined.
        if (!isinit)
        {
            Debug.LogError("mistake in set skill pos");
        }
        else
        {
            pos /= count;
        }
        transform.position = pos;
    }

    void UpdateSkill()
    {
        if (!needUpdateSkill)
        {
            return;
        }
        // As with the shield timers, the lifetime is checked before it is reduced.
        if (m_lifeTime <= 0)
        {
            // A single-target skill removes only its particle. Any other type destroys this whole
            // object.
            if (m_skillType == SkillConfig.skillTypeSingle)
            {
                Destroy(m_skillParticle.gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
            needUpdateSkill = false;
            m_lifeTime = 0;
            return;
        }
        m_lifeTime -= Time.deltaTime;
    }
}
