/*
 * Drives a pooled shell that flies from a start point to a ground impact point near a target on a
 * vertical arc and then resolves the hit. Init sets up the flight and enables it, Update moves the
 * shell each frame and asks CheckTarget whether the target is still valid, and ProcessEnd applies
 * damage or plays a miss or shield reaction before despawning with a delay. The pool's Spawned and
 * Despawned events reset per-flight state, and OnDespawn undoes the miss-effect count that
 * ProcessEnd registered on the enemy's CombatComponent.
 */
using UnityEngine;

public class Shell : MonoBehaviour
{
	GameObject miss_particle;
	GameObject hit_particle;
	GameObject follow_particle;
	float followParticleDestroyTime;

	public GameObject miss_p_prefab;
	public GameObject hit_p_prefab;
	public GameObject follow_p_prefab;


	Transform m_target;

	Vector3 m_impactPoint;
	Vector3 m_targetPosition;
	CombatComponent enemyCombat;

	Transform mytransform;
	float m_speed;

	float m_lifetime;
	float m_t;

	bool isEnable = false;
	bool isForceMiss = false;
	int m_damage;

	float m_vSpeed;
	float startY;
	public float m_vAcc = 0;

	public void OnSpawn(object sender, System.EventArgs e){
		m_t = 0;
		hasPlayMissP = false;
		GameUtils.SetVisible (m_shellMesh, true);
	}


	/// <summary>
	/// The particles are children of the shell, so they are stopped here before it returns to the
	/// pool. The hasPlayMissP flag makes DecMissP pair with the one AddMissP made in ProcessEnd.
	/// </summary>
	public void OnDespawn(object sender, System.EventArgs e){
		isEnable = false;
		GameUtils.SetVisible (m_shellMesh, true);
		miss_particle.particleSystem.Stop();
		hit_particle.particleSystem.Stop();
		follow_particle.particleSystem.Stop();
		if(hasPlayMissP) {
			if(enemyCombat != null){
				enemyCombat.DecMissP();
			}
			hasPlayMissP = false;
		}
	}
	
	void Awake()
	{
		miss_particle = Instantiate(miss_p_prefab) as GameObject;
		miss_particle.particleSystem.Stop();
		miss_particle.transform.parent = transform;
		hit_particle = Instantiate(hit_p_prefab) as GameObject;
		hit_particle.particleSystem.Stop();
		hit_particle.transform.parent = transform;
		follow_particle = Instantiate(follow_p_prefab) as GameObject;
		follow_particle.transform.parent = transform;
		follow_particle.particleSystem.Stop();

		mytransform = transform;

		followParticleDestroyTime = - 1f;
		GetComponent<PoolObject>().Spawned += new System.EventHandler(OnSpawn);
		GetComponent<PoolObject>().Despawned += new System.EventHandler(OnDespawn);

		m_shellMesh = mytransform.FindChild ("Shells").gameObject;

		isEnable = false;
	}
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!isEnable) return;
		CheckTarget ();
		// Checked again because CheckTarget may despawn the shell when its target is hidden.
		if (!isEnable) return;
        m_t += Time.deltaTime;
        mytransform.Translate(transform.forward * m_speed * Time.deltaTime, Space.World);
		// Height follows startY + v·t + a·t²/2, and Init chooses a so that this reaches 0 at
		// m_lifetime. Example: startY 1, v 0.9 and lifetime 2 give a = -1.4 and a height of 1 +
		// 1.8 - 2.8 = 0.
		float height = startY + (m_vSpeed * m_t + m_t * m_t * m_vAcc / 2);
		mytransform.position = new Vector3 (mytransform.position.x, height, mytransform.position.z);
		if(m_t >= m_lifetime){
			ProcessEnd();
		}
	}

	void CheckTarget(){
		if (isForceMiss) return;
		if (m_target == null || enemyCombat == null || !enemyCombat.isAlive()) {
			isForceMiss = true;
		}
		if (m_target && m_target.GetComponent<ObjectZoom>() && !m_target.GetComponent<ObjectZoom>().isVisible) {
			PoolManager.Despawn(gameObject);
		}
	}

	private void UpdateFollowParticleDestroy(){
		if(followParticleDestroyTime > 0) {
			followParticleDestroyTime -= Time.deltaTime;
			if(followParticleDestroyTime <= 0)
			{
				follow_particle.SetActive(false);
			}
		}
	}

	GameObject m_shellMesh;
	private bool hasPlayMissP = false;

	private void ProcessEnd(){
		float chance = Random.value;
		isEnable = false;
		// The default is half a second. It is raised to 3 when an effect starts, so the effect can
		// finish before the pool reclaims the shell and its child particles.
		float despawnTime = 0.5f;
		GameUtils.SetVisible (m_shellMesh, false);
		follow_particle.particleSystem.Stop();
		if (enemyCombat == null) {
			PoolManager.Despawn (gameObject, despawnTime);
			return;
		}
		// A forced miss or a zero-damage shell never deals damage. It only triggers the shield
		// reaction or, if the enemy allows it, a miss effect.
		if (isForceMiss || m_damage <= 0) {
			if(enemyCombat.m_isShield){
				enemyCombat.shieldAttacked();
			}
			else if(enemyCombat.CheckCanPlayMissP()){
				despawnTime = 3f;
				miss_particle.transform.position = GameUtils.GetVector3AssinHeight(m_impactPoint, 0.1f);
				miss_particle.particleSystem.Play();
				enemyCombat.AddMissP();
				hasPlayMissP = true;
			}
		} else {
			if(enemyCombat.m_isShield){
				enemyCombat.shieldAttacked();
			}else{
				despawnTime = 3f;
				enemyCombat.addHp (-(m_damage), true);
				hit_particle.transform.position = enemyCombat.m_hurtPoint.transform.position;
				hit_particle.particleSystem.Play();
				SoundManager.PlayRandom2DSound("sfx_bat_hit_by_gunboat", false, 4);
			}
		}
		PoolManager.Despawn (gameObject, despawnTime);
	}
	
	public void Init (Vector3 startPos, Transform target, float speed, int damage, Shell follow = null) {
		if(target == null){
			PoolManager.Despawn (gameObject);
			return;
		}
		m_vSpeed = 0.9f + Random.Range (-0.1f, 0.1f);
		transform.position = startPos;
		m_target = target;
		m_speed = speed;
		// A lead shell picks its own impact point. A follower reuses the leader's points shifted
		// by the gap between their start positions, so the two fly parallel.
		if (follow == null) {
			float minOffset = 0.1f;
			float maxOffset = 0.25f;
			Vector2 offset = Vector2.zero;
			float jitterX = Random.Range (-1f, 1f);
			// Each axis offset lies 0.1 to 0.25 from the target, never closer. Jitter 0.5 gives
			// 0.1 + 0.15·0.5 = 0.175, and jitter -0.5 gives -0.175.
			if (jitterX > 0) {
				offset.x = (minOffset + (maxOffset - minOffset) * jitterX);
			} else {
				offset.x = (-minOffset + (maxOffset - minOffset) * jitterX);
			}
			float jitterZ = Random.Range (-1f, 1f);
			if (jitterZ > 0) {
				offset.y = (minOffset + (maxOffset - minOffset) * jitterZ);
			} else {
				offset.y = (-minOffset + (maxOffset - minOffset) * jitterZ);
			}

			float accChance = Random.value;
			if (damage > 0) {
				m_impactPoint = GameUtils.GetVector3NoHeight(m_target.position);
			} else {
				m_impactPoint.Set(m_target.position.x + offset.x, 0, m_target.position.z + offset.y);

			}
			m_targetPosition = GameUtils.GetVector3AssinHeight(m_impactPoint, transform.position.y);
		} else {
			m_targetPosition = follow.m_targetPosition + startPos - follow.transform.position;
			m_impactPoint = follow.m_impactPoint + startPos - follow.transform.position;
		}
		startY = startPos.y;
		transform.LookAt(m_targetPosition);
		// The target position shares the start height, so this is horizontal distance over speed.
		m_lifetime = (m_targetPosition - startPos).magnitude / speed;
		// Solves startY + v·L + a·L²/2 = 0 for a, so the arc touches the ground when the flight
		// time runs out.
		m_vAcc = 2 * (-startY - m_vSpeed * m_lifetime) / (m_lifetime * m_lifetime);
		
		m_damage = damage;
		enemyCombat = m_target.GetComponent<CombatComponent>();
		isEnable = true;
		isForceMiss = false;
		follow_particle.particleSystem.Play();
	}
}
