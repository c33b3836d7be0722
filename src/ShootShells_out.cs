/*
 * Fires a round of shells from several muzzle points at a preset aim point. StartShootRound resets
 * the round through the base class, and Update then paces the shots. Each frame, UpdateShoot
 * compares elapsed time with the shot count and, when a shot is due, runs the base target
 * selection and damage step. ShootTarget only records the shot and starts the shoot animation. The
 * shell itself appears when the animation calls ShootTargetByAnim with a muzzle index.
 */
using UnityEngine;

public class ShootShells_out : ShootBase
{
    public GameObject Shootparticleprefab;
    ParticleSystem[] shootparticles;
    public Transform[] shootPoints;
    public Transform[] shootTargetList;

    Transform shootTarget;
    bool isinit;
    bool hasShootAnimPlayed;
    int m_damage;

    /// <summary>
    /// Shared by every instance of this class and created by the first one to wake, so spawned
    /// shells from all instances collect under one scene object.
    /// </summary>
    static GameObject allBullets = null;

    public override void StartShootRound()
    {
        initStartShoot();

        CalcDamageCount();
        // This variant sets up its round with fixed literals rather than configured values.
        InitShoot(3.5f, 6, 0.5f);
    }

    public override void ShootTarget(Transform target, int damage, bool isShootDamage)
    {
        // A negative damage is only logged; the shot still counts, but it is not added to
        // m_damageNow.
        if (damage < 0) { Debug.LogError("Wrong damage"); }

        m_shootNum++;

        if (damage > 0 )
        { m_damageNow += damage; }

        if (isShootDamage)
        { m_shootNumWithDamage++; }

        // No projectile is spawned here; the stored target and damage wait for the animation, and
        // the shell is created in ShootTargetByAnim.
        hasShootAnimPlayed = false;
        m_target = target;

        m_damage = damage;

        GetComponent<CombatComponent>().playShoot();
    }
	
    public override void ShootTargetByAnim(int shootindex)
    {
        // The shell flies at one of two preset transforms chosen by the world map's battle flag,
        // not at m_target: index 1 when hideObjectForBattle is set, otherwise index 0.
        // shootTargetList therefore needs at least two entries.
        if (WorldMapMgr.getInstance().hideObjectForBattle)
        {
            shootTarget = shootTargetList[1];
        }
        else
        {
            shootTarget = shootTargetList[0];
        }

        // shootindex selects both the muzzle and its matching particle, so it must be within the
        // range of shootPoints.
        Transform point = shootPoints[shootindex];
        if (point == null) { Debug.Log("Wrong shoot point index" + shootindex); return; }

        GameObject shell = PoolManager.Spawn("shell");
        shell.transform.parent = allBullets.transform;

        shell.GetComponent<Shell>().Init(point.position, shootTarget, 2, 0,null);
        shootparticles[shootindex].Play();

        SoundManager.PlayRandom2DSound("sfx_bat_gunboat_fire", false, 6);
    }

    void Start()
    {

    }

    void Awake()
    {
        isinit = false;

        if (allBullets == null)
        {
            allBullets = new GameObject("AllShells");
        }

        base.Awake();
        InitParticle();
    }

    void InitParticle()
    {
        // One stopped flash particle is made per shoot point and parented to it, so it follows the
        // muzzle and plays only when ShootTargetByAnim fires from that index.
        shootparticles = new ParticleSystem[shootPoints.Length];

        for (int i = 0; i < shootPoints.Length; i++)
        {
            shootparticles[i] = (GameObject.Instantiate(Shootparticleprefab) as GameObject).GetComponent<ParticleSystem>();
            shootparticles[i].transform.parent = shootPoints[i];
            shootparticles[i].transform.position = shootPoints[i].position;
            shootparticles[i].Stop();
        }
    }

    void Update()
    {
        UpdateShoot();
    }

    void UpdateShoot()
    {
        // Once shootCount shots are recorded, the round stops and m_t no longer advances.
        if (m_shootNum == shootCount)
        { return; }
        // The shot due now is the elapsed fraction of shootTime scaled by shootCount. For example,
        // with 6 shots over 3 seconds, m_t = 1.2 gives index 2, so the fire step runs once two
        // shots have been recorded. It runs at most once per frame.
        int nextshootindex = (int)(m_t * shootCount / shootTime);
        if (nextshootindex >= m_shootNum)
        {
            SelectTarget();
            CalcDamageShoot();
        }
        m_t += Time.deltaTime;
    }

}
