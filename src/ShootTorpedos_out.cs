/*
 * Fires a round of torpedoes from one launch point, spawning each torpedo as soon as a shot is
 * recorded rather than on an animation event. Update paces the shots over the round time and runs
 * the base target selection and damage step when one is due. ShootTarget then counts the shot and
 * launches a pooled torpedo at the given target with speed 2 and the given damage. It also plays
 * the shoot animation and sound.
 */
using UnityEngine;

public class ShootTorpedos_out : ShootBase
{
    public Transform shootPoint;
    bool isinit;

    static GameObject allBullets = null;


    public override void StartShootRound()
    {
        initStartShoot();

        CalcDamageCount();
        InitShoot(3.5f, 2, 0.5f);
    }

    public override void ShootTarget(Transform target, int damage, bool isShootDamage)
    {
        if (damage < 0) { Debug.LogError("Wrong damage"); }

        m_shootNum++;

        if (damage > 0)
        { m_damageNow += damage; }

        if (isShootDamage)
        { m_shootNumWithDamage++; }

        GameObject torpedoObject = PoolManager.Spawn("torpedo");
        torpedoObject.transform.parent = allBullets.transform;
        torpedoObject.GetComponent<Torpedo>().Init(shootPoint.position, target, 2, damage);
        GetComponent<CombatComponent>().playShoot();

        SoundManager.PlayRandom2DSound("sfx_bat_submarine_fire", false, 4);
    }

    void Start()
    {

    }

    void Awake()
    {
        isinit = false;

        if (allBullets == null)
        {
            allBullets = new GameObject("AllTopedos");
        }
        // The animator is taken from the child named submarine_T1 and set on CombatComponent
        // before base.Awake runs, so that child with an Animator must exist.
        GetComponent<CombatComponent>().m_anim = transform.FindChild("submarine_T1").GetComponent<Animator>();
        base.Awake();
    }

    void Update()
    {
        UpdateShoot();
    }

    void UpdateShoot()
    {
        if (m_shootNum == shootCount)
        { return; }
        // For example, with 2 shots over a shootTime of 3.5 seconds, the second shot is due once
        // m_t reaches 1.75.
        int nextshootindex = (int)(m_t * shootCount / shootTime);
        if (nextshootindex >= m_shootNum)
        {
            SelectTarget();
            CalcDamageShoot();
        }
        m_t += Time.deltaTime;
    }

}
