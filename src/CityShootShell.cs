/*
 * Shell attack for a city, driven by animation. The timed loop in Update picks targets and calls
 * ShootTarget, which only records the target and damage and starts the fire animation. The
 * animation's event then comes back through CityShootShellDelegate into ShootTargetByAnim, which
 * spawns the pooled shells. Init must run first so the delegate can supply the shoot points, aim
 * part and muzzle particles.
 */
using UnityEngine;

/// <summary>
///城市射击子弹
///m_shootPoint 右侧发射点
///m_shootPoint2 左侧发射点，可选
/// </summary>
public class CityShootShell : ShootBase
{
	public CityShootShellDelegate m_citySSDelegate;
    public Transform m_shootPoint;
	public Transform m_shootPoint2;
	public GameObject Shootparticleprefab;

	private ParticleSystem shootparticles;
	private ParticleSystem shootparticles2;
    private bool isinit;

    static GameObject allBullets;
	private bool hasShootAnimPlayed;
	private int m_damage;

	public override void StartShootRound()
	{
		initStartShoot();
		CalcDamageCount();
		// The hit ratio comes from a config table as a percent and is converted to a fraction
		// here.
		InitShoot(BattleConfig.BattleTime.RoundAttackTime, 3, ConstLoader.SA_HitRatio["CityShootShell_Ratio"]/100f);
	}
	/// <summary>
	/// 射击目标
	/// </summary>
	public override void ShootTarget(Transform target, int damage, bool isShootDamage)
	{
		if (target == null) {
			return;
		}

		if (damage < 0) {
			Debug.LogError("Wrong damage");
		}

		m_shootNum += 1;

		if (damage > 0) {
			m_damageNow += damage;
		}

		if (isShootDamage) {
			m_shootNumWithDamage += 1;
		}

		// Cleared so that only the first shell fired by this animation carries the damage.
		hasShootAnimPlayed = false;
		m_target = target;
		m_damage = damage;
		m_citySSDelegate.m_cityShootAnim.Play("headquarter_fire");
	}

	public override void ShootTargetByAnim(int shootindex)
	{
		// If the target is gone by the time the animation event fires, the city returns to idle
		// instead of firing.
		if (m_target == null) {
			this.GetComponent<CombatComponent>().playIdle();
			return;
		}

		Transform shootpoint = m_shootPoint;
		if (shootpoint == null) {
			Debug.Log("Wrong shoot point index" + shootindex);
			return;
		}

		GameObject bullet = PoolManager.Spawn("shell");
		bullet.transform.parent = allBullets.transform;
        //根据是不是轮的第一发子弹，传入是否传入伤害值
        if (!hasShootAnimPlayed)
        {
            hasShootAnimPlayed = true;
			bullet.GetComponent<Shell>().Init(shootpoint.position, m_target, m_speed, m_damage);
		} else if(m_target != null){
			// Later shells from the same animation carry damage 0.
			bullet.GetComponent<Shell>().Init(shootpoint.position, m_target, m_speed, 0);
		}

		// Each volley re-aims at the current target by turning the aim part the delegate set.
		m_aim.StartAimTarget(m_target);

		shootparticles.Play();
		SoundManager.PlayRandom2DSound("sfx_bat_gunboat_fire",false,6);
	    // The optional second barrel fires a zero-damage shell and passes the first shell as its
	    // follow.
	    CheckP2Shoot(m_target, bullet);
	}

	private void CheckP2Shoot(Transform target, GameObject follow)
	{
		// Null when the delegate found no active second shoot point.
		if (m_shootPoint2 == null) {
            return;
		}
		shootparticles2.Play();

	    GameObject bullet = PoolManager.Spawn("shell");
	    bullet.transform.parent = allBullets.transform;
	    bullet.GetComponent<Shell>().Init(m_shootPoint2.position, target, m_speed, 0, follow.GetComponent<Shell>());
	}

	// Use this for initialization
	void Start () {
	}
	
	void Awake()
	{
        isinit = false;
        if (allBullets == null)
        {
            allBullets = new GameObject("AllShells");
        }
		base.Awake();
	}

	/// <summary>
	/// Creates one muzzle particle for each shoot point that is set, attached to and aligned with
	/// it. The delegate calls this after assigning the points.
	/// </summary>
	public void InitParticle(){
		
		if(m_shootPoint!=null){
			GameObject obj = Instantiate(Shootparticleprefab) as GameObject;
			shootparticles = obj.GetComponent<ParticleSystem>();
			shootparticles.transform.parent = m_shootPoint;
			shootparticles.transform.position = m_shootPoint.position;
			shootparticles.transform.rotation = m_shootPoint.rotation;
			
			shootparticles.Stop();
		}
		
		if(m_shootPoint2!=null){
			GameObject obj = Instantiate(Shootparticleprefab) as GameObject;
			shootparticles2 = obj.GetComponent<ParticleSystem>();
			shootparticles2.transform.parent = m_shootPoint2;
			shootparticles2.transform.position = m_shootPoint2.position;
			shootparticles2.transform.rotation = m_shootPoint2.rotation;
			
			shootparticles2.Stop();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Shooting pauses while the city is hidden or dead. m_t does not advance then, so the
		// round's timing stretches.
		if (!GetComponent<ObjectZoom>().isVisible || !GetComponent<CombatComponent>().isAlive()) {
			return;
		}
        UpdateShoot();
	}
	
	#region Update
	private void UpdateShoot()
	{
		if (m_shootNum == shootCount) {
			// 最后轮，将剩余的伤害值赋值
			ProcessLeftDamage();
		} else {
			
			// Same even spacing of shots over shootTime as the missile attack.
			int currShootNum = (int)(m_t * shootCount / shootTime);
			if (currShootNum >= m_shootNum) {
				SelectTarget();
				CalcDamageShoot();
			}
			
			m_t += Time.deltaTime;
		}
	}
	#endregion

    /// <summary>
    /// Detaches the delegate and disables its Animator so animation events stop calling back into
    /// this destroyed shooter.
    /// </summary>
    void OnDestroy()
    {
        if (m_citySSDelegate != null)
        {
            m_citySSDelegate.Reset();
			m_citySSDelegate.m_cityShootAnim.enabled = false;
        }
    }

    /// <summary>
    /// Finds the delegate among the creator's children and hands it this shooter. A null creator
    /// leaves the delegate unset.
    /// </summary>
    public void Init(BattleObjCreator creator)
    {
        if (creator != null)
        {
            m_citySSDelegate = creator.transform.GetComponentInChildren<CityShootShellDelegate>();
            if (m_citySSDelegate != null)
            {
                m_citySSDelegate.Init(transform, this);
			} else {
				Debug.LogError("no city shoot obj");
			}
        }
    }
}
