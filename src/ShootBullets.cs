/*
 * Fires pooled bullets over a timed attack round, with an optional second muzzle that adds a
 * damage-free companion bullet to each shot. Update runs UpdateShoot only while the unit is
 * visible and alive. UpdateShoot paces shots by elapsed time, and ShootTarget counts each shot,
 * spawns the bullet and plays its effects.
 */
using UnityEngine;

public class ShootBullets : ShootBase {
	public GameObject shootparticleprefab;
	public ParticleSystem shootparticle;

	public Transform shootPoint;
	public Transform shootPoint2;

	ParticleSystem shootparticle2;

	bool isinit;

	/// <summary>
	/// Shared by every ShootBullets instance and created by the first one to wake, so all spawned
	/// bullets gather under one scene object.
	/// </summary>
	private static GameObject allBullets;

	void Start()
	{
	}

	void Awake()
	{	
		isinit = false;

		Vector3 particle_pos = shootPoint.position;
		// The muzzle flash sits 0.04 units ahead of the shoot point, is parented to this object,
		// and stays stopped until a shot.
		particle_pos += shootPoint.forward * 0.04f;
		shootparticle = (Instantiate(shootparticleprefab, transform.position, transform.rotation) as GameObject).GetComponent<ParticleSystem>();
		shootparticle.transform.parent = transform;
		shootparticle.transform.position = particle_pos;
		shootparticle.transform.rotation = shootPoint.rotation;
		shootparticle.Stop();

		if(allBullets == null)
		{
			allBullets = new GameObject("AllBullets");
		}

		CheckP2Init();

		base.Awake ();
	}

	void  CheckP2Init ()
	{
		if(shootPoint2 == null)
		{
			return;
		}
		Vector3 particle_pos = shootPoint2.position;
		particle_pos += shootPoint2.forward * 0.04f;
		shootparticle2 = (Instantiate(shootparticleprefab, transform.position, transform.rotation) as GameObject).GetComponent<ParticleSystem>();
		shootparticle2.transform.parent = transform;
		shootparticle2.transform.position = particle_pos;
		shootparticle2.transform.rotation = shootPoint2.rotation;
		shootparticle2.Stop();
	}

	void  CheckP2Shoot (Transform target , GameObject follow)
	{
		if(shootPoint2 == null)
		{
			return;
		}
		shootparticle2.Play();
		
		GameObject bullet = PoolManager.Spawn("bullet");
		bullet.transform.parent = allBullets.transform;
		// The companion carries 0 damage and is given the primary bullet's Bullet component, so
		// only the primary adds to the damage totals.
		bullet.GetComponent<Bullet>().Init(shootPoint2.position,target,m_speed,0,follow.GetComponent<Bullet>());
	}

	void Update()
	{
		if (! GetComponent<ObjectZoom>().isVisible || !GetComponent<CombatComponent>().isAlive()) {
			return;
		}

		UpdateShoot();
	}

	void UpdateShoot()
	{
		if(m_shootNum == shootCount)
		{
			ProcessLeftDamage();
			return;
		}

		if(m_shootNum == 0 && m_waitTBeforeFirst > 0f)
		{
			m_waitTBeforeFirst -= Time.deltaTime;
			return;
		}

		// With shootCount 15 and shootTime 3, m_t 0.25 gives (int)1.25 = 1, so a shot is requested
		// whenever that result is at least m_shootNum.
		int dueShots = (int)(m_t * shootCount / shootTime);
		if(dueShots >= m_shootNum)
		{
			SelectTarget();
			CalcDamageShoot();
		}

		m_t += Time.deltaTime;
	}

	public override void StartShootRound()
	{
		initStartShoot();
		
		CalcDamageCount();

		InitShoot(BattleConfig.BattleTime.RoundAttackTime, 15, ConstLoader.SA_HitRatio["ShootBullet_Ratio"]/100.0f);
	}

	public override void ShootTarget (Transform target , int damage , bool isShootDamage)
	{
		if(target == null)
		{
			GetComponent<CombatComponent>().playIdle();
			return;
		}
		
		if(damage < 0)
		{
			Debug.LogError("Wrong damage");
		}
		// A shot with negative damage is logged but still counted; only positive damage adds to
		// m_damageNow.
		m_shootNum ++;
		if(damage>0)
		{
			m_damageNow +=damage;
		}
		if(isShootDamage)
		{
			m_shootNumWithDamage ++;
		}

		shootparticle.Play();

		GameObject bullet = PoolManager.Spawn("bullet");
		bullet.transform.parent = allBullets.transform;
		bullet.GetComponent<Bullet>().Init(shootPoint.position,target,m_speed,damage,null);
		GetComponent<CombatComponent>().playShoot();
		SoundManager.PlayRandom2DSound("sfx_bat_hovercraft_fire", false, 6);
		
		m_aim.StartAimTarget(target);

		// This runs last because it needs the primary bullet that was just spawned.
		CheckP2Shoot(target,bullet);
	}
}
