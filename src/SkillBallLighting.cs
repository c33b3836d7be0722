/*
 * Runs a two-stage lightning effect on the unit it is attached to. After a delay, the ball
 * appears, the new shield is stopped and damage is applied. When the lifetime then runs out, the
 * ball disappears and the same damage is applied again. Init arms the two countdowns and Update
 * drives them.
 */
using UnityEngine;

public class SkillBallLighting : MonoBehaviour
{
    GameObject balllight_particle;
    public GameObject balllight_p_prefab;
	CombatComponent enemyCombat;


    float m_t;
    float m_pret;
    int m_damage;

    public Transform m_lightingBallPoint;


    void Awake()
    {
        enemyCombat = transform.GetComponent<CombatComponent>();

        Transform lighttrans = m_lightingBallPoint;
        if (lighttrans != null)
        {
            balllight_particle = (GameObject.Instantiate(balllight_p_prefab, lighttrans.position, lighttrans.rotation) as GameObject);
            balllight_particle.transform.localScale = lighttrans.localScale;
            balllight_particle.transform.parent = lighttrans;
            balllight_particle.SetActive(false);
        }

        // The value -1 marks both countdowns as idle until Init sets them.
        m_t = -1;
        m_pret = -1;
    }

    void Start()
    {

    }

    void Update()
    {
        // The delay runs first, and the frame it ends the method returns, so the lifetime
        // countdown starts on the next frame. For example, Init(0.5, 2, 100) removes 100 HP at
        // about 0.5 s and another 100 at about 2.5 s.
        if (m_pret > 0)
        {
            m_pret -= Time.deltaTime;
            if (m_pret < 0)
            {
                m_pret = 0;
                balllight_particle.SetActive(true);

                GetComponent<SkillComponent>().StopNewShield1();

                // enemyCombat is this object's own CombatComponent, so the damage lands on the
                // unit carrying this script.
                enemyCombat.addHp(-m_damage , true);
            }
            return;
        }

        if (m_t > 0)
        {
            m_t -= Time.deltaTime;
            if (m_t <= 0)
            {
                m_t = -1;
                balllight_particle.SetActive(false);

                enemyCombat.addHp(-m_damage , true);
            }
        }
    }

    public void Init(float timebefore , float lifetime, int damage)
    {
        // Without a light point at Awake there is no particle, and Init leaves the effect idle. A
        // timebefore of 0 or less skips the first stage, so only the end damage is applied.
        if (balllight_particle == null)
        { return; }
        m_t = lifetime;

        m_pret = timebefore;

        m_damage = damage;
    }
}
