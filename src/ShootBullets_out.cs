/*
 * Fires ten pooled bullets per round over 3.5 seconds, five of them planned to carry damage.
 * UpdateShoot paces the shots from elapsed time. ShootTarget updates the shared counters, plays
 * the muzzle particle and spawns a Bullet under one static container shared by every shooter of
 * this type. It also triggers the shoot animation and a sound.
 */
using UnityEngine;

public class ShootBullets_out : ShootBase {
	public GameObject shootparticleprefab;
	public ParticleSystem shootparticle;
	public Transform shootPoint;
	bool isinit = false;
	static GameObject allBullets = null;

	public override void StartShootRound() {
		initStartShoot ();
		CalcDamageCount();
		InitShoot (3.5f, 10, 0.5f);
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
		
		shootparticle.Play ();
		GameObject bullet = PoolManager.Spawn ("bullet");
		bullet.transform.parent = allBullets.transform;
		bullet.GetComponent<Bullet>().Init(shootPoint.position, target, 2, damage, null);
		base.GetComponent<CombatComponent_out>().playShoot();
		SoundManager.PlayRandom2DSound ("sfx_bat_hovercraft_fire", false, 6);
	}
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	void Awake() {
		//shoot particle
		isinit = false;
		shootparticle = (Instantiate (shootparticleprefab, transform.position, transform.rotation) as GameObject).GetComponent<ParticleSystem> ();
		shootparticle.transform.parent = transform;
		shootparticle.transform.position = shootPoint.position;
		shootparticle.transform.rotation = shootPoint.rotation;
		shootparticle.Stop ();      
		//init allbullet
		if (allBullets == null) {
			allBullets = new GameObject("AllBullets");
		}
		base.Awake ();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateShoot ();
	}


	void UpdateShoot() {
		if (m_shootNum == shootCount) {
			return;
		}
		// Shot n becomes due once m_t reaches n·0.35 seconds (m_t 1.0 gives 2). The first shot
		// fires on the first frame, and at most one shot fires per frame.
		int dueShots = (int)(m_t * shootCount / shootTime);
		if (dueShots >= m_shootNum) {
			SelectTarget ();
			CalcDamageShoot();
		}
		m_t += Time.deltaTime;
	}
}
