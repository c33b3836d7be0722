/*
 * Fires a round of torpedoes from one launch point at the current target. StartShootRound prepares
 * the round with the configured round time and hit ratio. Update runs only while this unit is
 * visible and alive: it advances the shot schedule, calls the base target selection and damage
 * step when a shot is due, and keeps calling ProcessLeftDamage after the last shot. ShootTarget
 * records the shot and starts the shoot animation. The animation's ShootTargetByAnim then spawns a
 * pooled torpedo toward the stored target and starts aiming at it.
 */
using UnityEngine;

public class ShootTorpedos : ShootBase
{
	public Transform shootPoint;
	
    bool isinit;
	int m_damage;

    static GameObject allBullets = null;

	
    public override void StartShootRound()
    {
        initStartShoot();

        CalcDamageCount();
        // The configured hit ratio is read as a percentage, so 50 becomes 0.5 here.
        InitShoot(BattleConfig.BattleTime.RoundAttackTime, 2, ConstLoader.SA_HitRatio["ShootTorpedo_Ratio"] / 100.0f);
    }

    public override void ShootTarget(Transform target, int damage, bool isShootDamage)
    {
        if (damage < 0) { Debug.LogError("Wrong damage"); }
		// This tests the target stored by the previous call, before it is replaced below. While
		// that is null, the call does nothing, so the shot is neither counted nor animated.
		if (m_target == null)
		{return;}

        m_shootNum++;

        if (damage > 0 )
        { m_damageNow += damage; }

        if (isShootDamage)
        { m_shootNumWithDamage++; }

		
        m_target = target;
		
		m_damage = damage;
		
		GetComponent<CombatComponent>().playShoot();
    }

	
	public override void ShootTargetByAnim(int shootindex)
	{
     	// With no stored target, the animation falls back to idle and no torpedo is launched.
     	if (m_target == null)
		{
			GetComponent<CombatComponent>().playIdle();
			return;
		}
		
		if (this.shootPoint == null){ Debug.Log("Wrong shoot point index" + shootindex); return; }

        GameObject torpedoObject = PoolManager.Spawn("torpedo");
        torpedoObject.transform.parent = allBullets.transform;
        // The torpedo uses the speed kept in m_speed and the damage stored by the last
        // ShootTarget.
        torpedoObject.GetComponent<Torpedo>().Init(shootPoint.position, m_target, m_speed, m_damage);
		
		
    	SoundManager.PlayRandom2DSound("sfx_bat_submarine_fire", false, 4);

		m_aim.StartAimTarget(m_target);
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

        base.Awake();
        InitParticle();
    }

    void InitParticle()
    {
    }

    public void PlayJump()
    {
    }

    public void PlayFall()
    {
    }

    void Update()
    {
        // While the unit is hidden or dead, the round is frozen: neither the first-shot wait nor
        // m_t advances.
        if (!GetComponent<ObjectZoom>().isVisible || !(GetComponent<CombatComponent>().isAlive())) { return; }

        UpdateShoot();

    }


    void UpdateShoot()
    {
        if (m_shootNum == shootCount)
        {
            ProcessLeftDamage();
            return;
        }

        // The first shot waits for m_waitTBeforeFirst to run out. m_t stays put meanwhile, so the
        // whole schedule starts after the delay.
        if (m_shootNum == 0 && m_waitTBeforeFirst > 0)
        {
            m_waitTBeforeFirst -= Time.deltaTime;
            return;
        }

        // For example, with 2 shots over a shootTime of 4 seconds, the first is due at m_t 0 and
        // the second once m_t reaches 2.
        int nextshootindex = (int)(m_t * shootCount / shootTime);

        if (nextshootindex >= m_shootNum)
        {
            SelectTarget();
            CalcDamageShoot();
        }
        m_t += Time.deltaTime;
    }

}
