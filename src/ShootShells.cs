/*
 * Fires pooled shells in volleys, in the same two-step form as the missile shooter. ShootTarget
 * counts the shot, stores the target and damage and starts the shoot animation, and
 * ShootTargetByAnim launches a shell from the given shoot point. Only the first shell of a volley
 * carries damage and plays the boat particle, while every launch plays its muzzle particle and the
 * fire sound.
 */
using UnityEngine;

public class ShootShells : ShootBase {
	
	public GameObject Shootparticleprefab;
	public GameObject BoatParticlePrefab;

	ParticleSystem[] shootparticles;
	ParticleSystem boatParticle;

	public Transform[] shootPoints;
	
	bool isinit;

	bool hasShootAnimPlayed;

	int m_damage;

	/// <summary>
	/// This container is separate from the other shooters' containers, and the first ShootShells to
	/// wake creates it.
	/// </summary>
	private static GameObject allBullets;
	
	void Start() {
	}
	
	void Awake() {	
		isinit = false;

		if(allBullets == null)
		{
			allBullets = new GameObject("AllShells");
		}

		base.Awake ();

		InitParticle ();
	}

	void  InitParticle ()
	{
		shootparticles = new ParticleSystem[shootPoints.Length];
		
		boatParticle = (Instantiate(BoatParticlePrefab) as GameObject).GetComponent<ParticleSystem>();
		boatParticle.transform.parent = transform;
		boatParticle.transform.position = transform.position;
		boatParticle.Stop();

		for(int count=0 ; count<shootPoints.Length ; count++)
		{
			shootparticles[count] = (Instantiate(Shootparticleprefab) as GameObject).GetComponent<ParticleSystem>();
			// World position and rotation are set first, and assigning the parent afterwards keeps
			// that world pose.
			shootparticles[count].transform.position = shootPoints[count].position;
			shootparticles[count].transform.rotation = shootPoints[count].rotation;

			shootparticles[count].transform.parent = shootPoints[count];

			shootparticles[count].Stop();
		}
	}
	
	void Update()
	{
		// While the unit is hidden or dead, m_t and the first-shot wait stand still, so the round
		// pauses rather than skipping shots.
		if (! GetComponent<ObjectZoom>().isVisible || !GetComponent<CombatComponent>().isAlive()) {
			return;
		}
		
		UpdateShoot();
	}

	void UpdateShoot()
	{
		// Once every planned shot has been fired, ProcessLeftDamage runs each frame instead.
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
	
	public override void StartShootRound()
	{
		initStartShoot();
		
		CalcDamageCount();

		// In the tutorial battle SEC_2 the hit ratio is forced to 1 instead of the configured
		// percentage.
		if(TutorialMgr.getInstance().isInTutorialMapBattle() && TutorialMgr.getInstance().m_tutorialMap.GetBattleIndex() == (int)TutorialMapBattle.index.SEC_2) 
		{
			InitShoot(BattleConfig.BattleTime.RoundAttackTime, 3 , 1f);
		}else{
			InitShoot(BattleConfig.BattleTime.RoundAttackTime, 3 , ConstLoader.SA_HitRatio["ShootShell_Ratio"]/100.0f);
		}
	}
	
	public override void ShootTarget (Transform target , int damage , bool isShootDamage)
	{
		if(damage < 0)
		{
			Debug.LogError("Wrong damage");
		}
		
		// A null target leaves the counters and the stored target unchanged.
		if(target == null)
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
		
		Transform point = shootPoints[shootindex];
		
		if(point == null)
		{
			Debug.Log("Wrong shoot point index" + shootindex.ToString());
			return;
		}
		
		GameObject shell = PoolManager.Spawn("shell");
		shell.transform.parent = allBullets.transform;
		
		if(!hasShootAnimPlayed)
		{
			hasShootAnimPlayed = true;
			
			// The first shell carries m_damage, and later shells in the volley pass 0.
			shell.GetComponent<Shell>().Init(point.position,m_target,m_speed,m_damage,null);
			
			boatParticle.Play();
			
		}else if(m_target !=null){
			shell.GetComponent<Shell>().Init(point.position,m_target,m_speed,0,null);
		}
		
		m_aim.StartAimTarget(m_target);

		shootparticles[shootindex].Play();

		// The sound plays for every shell launched, not just the first.
		SoundManager.PlayRandom2DSound("sfx_bat_gunboat_fire", false, 6);
	}
}
