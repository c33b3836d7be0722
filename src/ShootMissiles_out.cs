/*
 * Runs a round of two missile shots over 3.5 seconds, one of them planned to carry damage, using
 * the same time-based pacing as the bullet shooter. ShootTarget updates the shared counters and
 * stores the target and damage in fields. Awake loads the missile prefab from TerrainManager.
 * After the base lists exist, it creates a launch particle that stays stopped under shootPoint.
 */
using UnityEngine;

public class ShootMissiles_out : ShootBase {
	Object BulletPrefab;
	public GameObject Shootparticleprefab;
	public GameObject BoatParticlePrefab;
	public Transform shootPoint;
	ParticleSystem[] shootparticles;
	ParticleSystem boatParticle;
	bool isinit = false;
	static GameObject allBullets = null;

	bool hasShootAnimPlayed;
	int m_damage;

	//missile starts
	public override void StartShootRound() {
		initStartShoot ();
		CalcDamageCount();
		InitShoot (3.5f, 2, 0.5f);
	}

	public override void ShootTarget (Transform target, int damage, bool isShootDamage)
	{
		if (damage < 0) {
			Debug.LogError("Wrong damage");
		}
		m_shootNum ++;
		if (damage > 0) {
			m_damageNow += damage;
		}
		if (isShootDamage) {
			m_shootNumWithDamage ++;
		}
		hasShootAnimPlayed = false;
		m_target = target;
		m_damage = damage;
	}

	public override void ShootTargetByAnim(int shootindex){
	}

	// Use this for initialization
	void Start () {

	}
	
	void Awake() {
		BulletPrefab = TerrainManager.getInstance().GetMapTroopPrefabByName("TroopMissle");
		isinit = false;
		
		if (allBullets == null) {
			allBullets = new GameObject("AllMissiles");
		}
		base.Awake ();		

		InitParticle ();
	}

	private void InitParticle (){
		// The array size and the loop bound both fix the count at one particle.
		shootparticles = new ParticleSystem[1];
		for (int i = 0; i < 1; ++i) {
			shootparticles[i] = (Instantiate (Shootparticleprefab) as GameObject).GetComponent<ParticleSystem> ();
			shootparticles[i].transform.parent = shootPoint;
			shootparticles[i].transform.position = shootPoint.position;
			shootparticles[i].Stop ();    
		}
	}
	
	// Update is called once per frame
	void Update () {
		UpdateShoot ();
	}

	void UpdateShoot() {
		if (m_shootNum == shootCount) {
			return;
		}
		// With 2 shots over 3.5 seconds, the second becomes due once m_t reaches 1.75.
		int dueShots = (int)(m_t * shootCount / shootTime);
		if (dueShots >= m_shootNum) {
			SelectTarget ();
			CalcDamageShoot();
		}
		m_t += Time.deltaTime;
	}
}
