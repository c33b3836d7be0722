/*
 * Fires pooled missiles in volleys. ShootTarget only records the target and damage and starts the
 * shoot animation, and ShootTargetByAnim then launches one missile for each shoot point index it
 * is given. Within a volley only the first launch carries damage and plays the boat particle and
 * the fire sound. UpdateShoot paces volleys over the round in the same way as the other shooters.
 */
using UnityEngine;

public class ShootMissiles : ShootBase {

	public GameObject Shootparticleprefab;
	public GameObject BoatParticlePrefab;

	public Transform[] shootPoints;

	ParticleSystem[] shootparticles;
	ParticleSystem boatParticle;
	
	bool isinit;
	private static GameObject allBullets;

	bool hasShootAnimPlayed;

	/// <summary>
	/// Holds the damage between ShootTarget and the first ShootTargetByAnim call of the volley.
	/// </summary>
	int m_damage;

	void Start() {
	}
	
	void Awake() {	
		isinit = false;

		if(allBullets == null)
		{
			allBullets = new GameObject("AllMissiles");
		}

		base.Awake ();

		InitParticle ();
	}
	
	public override void StartShootRound()
	{
		initStartShoot();
		
		CalcDamageCount();
		
		// The config value is a percentage, so 80 becomes a ratio of 0.8.
		InitShoot(BattleConfig.BattleTime.RoundAttackTime, 1, ConstLoader.SA_HitRatio["ShootMissile_Ratio"]/100.0f);
	}
	
	public override void ShootTarget (Transform target , int damage , bool isShootDamage)
	{
		if(damage < 0)
		{
			Debug.LogError("Wrong damage");
		}

		if(m_target == null)
		{
			return;
		}

		m_shootNum ++;
		if(damage>0)
		{
			m_damageNow +=damage;
		}
		if(isShootDamage)
		{
			m_shootNumWithDamage ++;
		}
		
		// Resetting this makes the next ShootTargetByAnim call the damaging one.
		hasShootAnimPlayed = false;
		
		m_target = target;

		m_damage = damage;

		GetComponent<CombatComponent>().playShoot();
	}
	
	public override void ShootTargetByAnim (int shootindex)
	{
		if(m_target == null)
		{
			GetComponent<CombatComponent>().playIdle();
			return;
		}

		// shootindex must lie within shootPoints, and an empty entry is logged and skipped. Each
		// index matches the particle that InitParticle created for that point.
		Transform point = shootPoints[shootindex];

		if(point == null)
		{
			Debug.Log("Wrong shoot point index" + shootindex.ToString());
			return;
		}

		GameObject missile = PoolManager.Spawn("missile");
		missile.transform.parent = allBullets.transform;

		if(!hasShootAnimPlayed)
		{
			// Later calls in the same volley launch missiles with 0 damage, so the volley's damage
			// is applied once.
			hasShootAnimPlayed = true;
			
			missile.GetComponent<Missile>().Init(point.position,m_target,m_speed,m_damage);

			// The missile's material follows whether this unit is a monster.
			if(GetComponent<CombatComponent>().isMonster()){
				missile.GetComponent<MonsterChangeMat>().ChangeToMonsterMat();	
			}else{
				missile.GetComponent<MonsterChangeMat>().ChangeToDefaultMat();
			}

			if(m_Level ==2)
			{
				SoundManager.PlayRandom2DSound("sfx_bat_destroyer_t2_fire", false, 4);
			}else{
				SoundManager.PlayRandom2DSound("sfx_bat_destroyer_fire", false, 4);
			}

			boatParticle.Play();

		}else if(m_target !=null){
			missile.GetComponent<Missile>().Init(point.position,m_target,m_speed,0);

			if(GetComponent<CombatComponent>().isMonster()){
				missile.GetComponent<MonsterChangeMat>().ChangeToMonsterMat();	
			}else{
				missile.GetComponent<MonsterChangeMat>().ChangeToDefaultMat();
			}
		}
		
		shootparticles[shootindex].Play();

		m_aim.StartAimTarget(m_target);
	}

	void  InitParticle ()
	{
		shootparticles = new ParticleSystem[shootPoints.Length];

		// There is one boat particle per unit, and its position comes from
		// GameUtils.GetVector3AssinHeight with 0.02.
		boatParticle = (Instantiate(BoatParticlePrefab) as GameObject).GetComponent<ParticleSystem>();
		boatParticle.transform.parent = transform;
		boatParticle.transform.position = GameUtils.GetVector3AssinHeight (transform.position, 0.02f);
		boatParticle.Stop();

		for(int i=0;i<shootPoints.Length;i++)
		{
			shootparticles[i] = (Instantiate(Shootparticleprefab) as GameObject).GetComponent<ParticleSystem>();
			// Parenting each muzzle particle to its shoot point keeps it on that point as the
			// point moves.
			shootparticles[i].transform.parent = shootPoints[i];
			shootparticles[i].transform.position = shootPoints[i].position;
			shootparticles[i].Stop();
		}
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

		int dueShots = (int)(m_t * shootCount / shootTime);
		if(dueShots >= m_shootNum)
		{
			SelectTarget();
			CalcDamageShoot();
		}

		m_t += Time.deltaTime;
	}
}
