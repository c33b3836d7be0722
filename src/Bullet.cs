/*
 * Pooled projectile that flies on a timer instead of using collisions. Init picks an aim point
 * near the target and sets the flight time to distance divided by speed. Update moves the bullet
 * forward until that time has elapsed, then ProcessEnd applies damage or plays a miss effect and
 * despawns it after a delay. The pool's Spawned and Despawned events reset its state between uses,
 * including releasing the enemy's miss-effect slot.
 */
using UnityEngine;

/// <summary>
/// 子弹
/// </summary>
public class Bullet : MonoBehaviour {
	public GameObject miss_p_prefab;//粒子效果
	public GameObject hit_p_prefab;//粒子效果

	private GameObject miss_particle;
	private GameObject hit_particle;

	private Transform m_target = null;
	private Vector3 m_impactPoint; 
	public Vector3 m_targetPosition;
	private CombatComponent enemyCombat;

	private Transform mytransform;
	private float m_speed = 0;
	private float m_lifetime = 0;
	private float m_t = 0;

	private bool isEnable = false;//子弹是否能够移动
	private bool isForceMiss = false;
	//子弹属性
	private int m_damage = 0;
	private bool hasPlayMissP;

	private GameObject m_bulletMesh;

	/// <summary>
	/// Runs whenever the pool hands this object out. It resets the flight timer and miss flag and
	/// shows the mesh that ProcessEnd hid.
	/// </summary>
	public void OnSpawn(object sender, System.EventArgs e)
	{
		m_t = 0f;
		hasPlayMissP = false;
		GameUtils.SetVisible(m_bulletMesh, true);
	}

	public void OnDespawn(object sender, System.EventArgs e)
	{
        isEnable = false;
		GameUtils.SetVisible(m_bulletMesh, true);
        miss_particle.particleSystem.Stop();
        hit_particle.particleSystem.Stop();
        // Gives back the slot this bullet took with AddMissP, so the enemy's miss-effect count
        // drops once per played miss.
        if (hasPlayMissP) {
            if (enemyCombat != null) {
                enemyCombat.DecMissP();
            }
            hasPlayMissP = false;
        }
	}

	void Awake()
	{
		// Particle objects are created once per pooled instance and parented to the bullet, so
		// they are reused across spawns.
		miss_particle = Instantiate(miss_p_prefab) as GameObject;
		miss_particle.particleSystem.Stop();
		miss_particle.transform.parent = transform;
		
		hit_particle = Instantiate(hit_p_prefab) as GameObject;
		hit_particle.particleSystem.Stop();
		hit_particle.transform.parent = transform;

		mytransform = transform;
		//绑定
		GetComponent<PoolObject>().Spawned += new System.EventHandler(OnSpawn);
		GetComponent<PoolObject>().Despawned += new System.EventHandler(OnDespawn);

		// A child named Bullet is required; OnSpawn and ProcessEnd toggle its visibility.
		m_bulletMesh = mytransform.FindChild("Bullet").gameObject;
		isEnable = false;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!isEnable)
			return;

		CheckTarget();
		// Checked again because CheckTarget can hand the bullet back to the pool.
		if(!isEnable)
			return;

		m_t += Time.deltaTime;
		mytransform.Translate(mytransform.transform.forward * m_speed * Time.deltaTime, Space.World);
		if(m_t >= m_lifetime)
			ProcessEnd();
	}
	//检查目标是否有中途被击沉
	void CheckTarget()
	{
		// Once set, the miss stays in force for the rest of this flight.
		if (isForceMiss) {
			return;
		}
		// A lost target, a target with no CombatComponent, or a dead enemy turns the shot into a
		// miss.
		if (m_target == null || enemyCombat == null || !enemyCombat.isAlive()) {
			isForceMiss = true;
		}

		//炸药桶
		if(m_target && m_target.GetComponent<ObjectZoom>() && !m_target.GetComponent<ObjectZoom>().isVisible)
		{
			// When the target's ObjectZoom reports it is not visible, the bullet returns to the
			// pool at once.
			PoolManager.Despawn(gameObject);
		}
	}
	
	private void ProcessEnd()
	{
		float rand = Random.value;
		
		isEnable = false;
		//播粒子效果
		float despawnTime = 0.5f;
		GameUtils.SetVisible(m_bulletMesh, false);

		// With nothing to damage, the bullet simply despawns after 0.5 s.
		if(enemyCombat==null)//第一骨干用
		{
			PoolManager.Despawn(gameObject, despawnTime);
			return;
		}
		
		// Forced misses and zero-damage shots are both misses. A shield absorbs them before any
		// miss effect plays.
		if (isForceMiss || m_damage <= 0) {
			if(enemyCombat.m_isShield)
			{
				enemyCombat.shieldAttacked();
			}
			else if (enemyCombat.CheckCanPlayMissP()) {
				// The miss effect plays only when CheckCanPlayMissP allows it. The longer 2 s
				// delay keeps the particle alive.
				despawnTime = 2.0f;
				//粒子位置需要去除高度后，再按照目标高度
				miss_particle.transform.position = GameUtils.GetVector3AssinHeight(m_impactPoint, 0.1f);
				miss_particle.particleSystem.Play();
				
				SoundManager.PlayRandom2DSound("sfx_bat_hit_miss_small",false,6);
				enemyCombat.AddMissP();
                hasPlayMissP = true;
			}
		} else {
			if(enemyCombat.m_isShield)
			{
				enemyCombat.shieldAttacked();
			}
			else{
				// A hit subtracts m_damage from HP and plays the hit effect at the enemy's hurt
				// point.
				despawnTime = 2.0f;
				//减少对方的血量
				enemyCombat.addHp(-m_damage, false);
				hit_particle.transform.position = enemyCombat.m_hurtPoint.transform.position;
				hit_particle.particleSystem.Play();
				SoundManager.PlayRandom2DSound("sfx_bat_hit_by_hovercraft",false,4);
			}
		}
		
		PoolManager.Despawn(gameObject, despawnTime);
	}
	
	public void Init(Vector3 startPos, Transform target, float speed, int damage, Bullet follow = null)
	{
		// A null target despawns the bullet immediately.
		if (target == null) {
			PoolManager.Despawn(gameObject);
			return;
		}
		transform.position = startPos;
		m_target = target;
		m_speed = speed;
		//判断是否有传递保护子弹
		if(follow==null)
		{

			float MinRadius = 0.1f;
			float MaxRadius = 0.25f;
			Vector2 RadiusJit = Vector2.zero;
			Vector3 MissTargetPos = Vector3.zero;
			float jitterX = UnityEngine.Random.Range(-1f, 1f);
			if(jitterX>0)
			{
				// E.g. jitterX 0.5 gives 0.1 + 0.15 * 0.5 = 0.175.
				RadiusJit.x = MinRadius + (MaxRadius - MinRadius) * jitterX;
			}else{
				// Negative jitter maps into -0.25 to -0.1. For example, -0.5 gives -0.1 + 0.15 ×
				// -0.5 = -0.175, so the offset never falls within ±0.1 of the target.
				RadiusJit.x = -MinRadius + (MaxRadius - MinRadius) * jitterX;
			}
			
			float jitterZ = UnityEngine.Random.Range(-1f, 1f);
			if(jitterZ>0)
			{
				RadiusJit.y = MinRadius + (MaxRadius - MinRadius) * jitterZ;
			}else{
				RadiusJit.y = -MinRadius + (MaxRadius - MinRadius) * jitterZ;
			}

			float jmissValue = UnityEngine.Random.value;
			// Damaging shots aim at the target's ground point. Misses land at the full jittered
			// offset but fly toward a point only a quarter as far off.
			if(damage>0)
			{
				m_impactPoint = GameUtils.GetVector3NoHeight(m_target.position);
				MissTargetPos = m_impactPoint;
			}else{
				m_impactPoint.Set(m_target.position.x + RadiusJit.x, 0, m_target.position.z + RadiusJit.y);
				MissTargetPos.Set(m_target.position.x + RadiusJit.x/4f, 0, m_target.position.z + RadiusJit.y/4f);
			}

			m_targetPosition = GameUtils.GetVector3AssinHeight(MissTargetPos, transform.position.y);
		}else{
			// A follower copies the leader's aim and impact points, shifted by the offset between
			// the two start positions.
			m_targetPosition = follow.m_targetPosition + startPos - follow.transform.position;
			m_impactPoint = follow.m_impactPoint + startPos - follow.transform.position;
		}
		
		transform.LookAt(m_targetPosition);
		// Flight time to the aim point; for example, 10 units at speed 20 takes 0.5 s.
		m_lifetime = (m_targetPosition - startPos).magnitude / speed;
		
		m_damage = damage;
		
		enemyCombat = m_target.GetComponent<CombatComponent>();
		isEnable = true;
		// Reset here because a pooled instance may carry a forced miss from its previous flight.
		isForceMiss = false;
    }
}
