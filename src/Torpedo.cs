/*
 * A pooled torpedo runs straight and level toward its target and resolves its hit when its travel
 * time runs out. Init aims it at the target's ground point at launch height, pushing that point a
 * little aside when damage is zero or less. Init also sets the travel time and arms it. Each
 * Update, CheckTarget runs before the move. ProcessEnd then hits a shield, shows a miss or deals
 * damage, and hands the torpedo back to the pool after a delay. The pool's Spawned and Despawned
 * events reset its state for the next launch.
 */
using UnityEngine;

/// <summary>
/// A torpedo of the "torpedo" pool, launched like a Missile: it runs level at its launch height to the
/// target and on arrival deals its damage or shows a miss beside it.
/// </summary>
public class Torpedo : MonoBehaviour
{
	public GameObject miss_p_prefab;
	public GameObject hit_p_prefab;

	GameObject miss_particle;
	GameObject hit_particle;
	GameObject m_torpedoMesh;
	Transform m_target;
	Vector3 m_impactPoint;
	CombatComponent enemyCombat;
	float m_speed;
	float m_lifetime;
	float m_t;
	bool isEnable;
	bool isForceMiss;
	bool hasPlayMissP;
	int m_damage;

	/// <summary>
	/// Resets the run clock and the miss flag and shows the mesh that ProcessEnd hid; the torpedo
	/// stays idle until Init arms it.
	/// </summary>
	public void OnSpawn(object sender, System.EventArgs e)
	{
		m_t = 0;
		hasPlayMissP = false;
		GameUtils.SetVisible(m_torpedoMesh, true);
	}

	public void OnDespawn(object sender, System.EventArgs e)
	{
		isEnable = false;
		GameUtils.SetVisible(m_torpedoMesh, true);
		miss_particle.particleSystem.Stop();
		hit_particle.particleSystem.Stop();
		// Balances the AddMissP made in ProcessEnd, so the enemy's count of shown misses drops
		// once this torpedo leaves.
		if (hasPlayMissP && enemyCombat != null)
			enemyCombat.DecMissP();
		hasPlayMissP = false;
	}

	void Awake()
	{
		miss_particle = Instantiate(miss_p_prefab) as GameObject;
		miss_particle.particleSystem.Stop();
		miss_particle.transform.parent = transform;
		hit_particle = Instantiate(hit_p_prefab) as GameObject;
		hit_particle.particleSystem.Stop();
		hit_particle.transform.parent = transform;
		GetComponent<PoolObject>().Spawned += OnSpawn;
		GetComponent<PoolObject>().Despawned += OnDespawn;
		m_torpedoMesh = transform.FindChild("torpedo").gameObject;
	}

	void Update()
	{
		if (!isEnable)
			return;
		CheckTarget();
		if (!isEnable)
			return;
		m_t += Time.deltaTime;
		transform.Translate(transform.forward * m_speed * Time.deltaTime, Space.World);
		if (m_t >= m_lifetime)
			ProcessEnd();
	}

	void CheckTarget()
	{
		if (isForceMiss)
			return;
		// A lost or dead target does not stop the run: the torpedo still travels its full time and
		// ends as a miss.
		if (m_target == null || enemyCombat == null || !enemyCombat.isAlive())
			isForceMiss = true;
		// A target whose ObjectZoom is not visible sends the torpedo straight back to the pool,
		// with no hit and no particle.
		if (m_target && m_target.GetComponent<ObjectZoom>() && !m_target.GetComponent<ObjectZoom>().isVisible)
			PoolManager.Despawn(gameObject);
	}

	void ProcessEnd()
	{
		isEnable = false;
		// The pool takes the torpedo back after 0.5 s, or after 3 s when a miss or hit particle
		// plays, so the particle can finish.
		float delay = 0.5f;
		GameUtils.SetVisible(m_torpedoMesh, false);
		if (enemyCombat == null)
		{
			PoolManager.Despawn(gameObject, delay);
			return;
		}
		if (enemyCombat.m_isShield)
		{
			enemyCombat.shieldAttacked();
		}
		else if (isForceMiss || m_damage <= 0)
		{
			if (enemyCombat.CheckCanPlayMissP())
			{
				delay = 3.0f;
				miss_particle.transform.position = GameUtils.GetVector3AssinHeight(m_impactPoint, 0.1f);
				miss_particle.particleSystem.Play();
				enemyCombat.AddMissP();
				hasPlayMissP = true;
				SoundManager.PlayRandom2DSound("sfx_bat_hit_miss_big", false, 6);
			}
		}
		else
		{
			delay = 3.0f;
			enemyCombat.addHp(-m_damage);
			hit_particle.transform.position = enemyCombat.m_hurtPoint.transform.position;
			hit_particle.particleSystem.Play();
			SoundManager.PlayRandom2DSound("sfx_bat_hit_by_submarine", false, 4);
		}
		PoolManager.Despawn(gameObject, delay);
	}

	public void Init(Vector3 start, Transform target, float speed, int damage)
	{
		if (target == null)
		{
			PoolManager.Despawn(gameObject);
			return;
		}
		transform.position = start;
		m_target = target;
		m_speed = speed;
		m_damage = damage;
		// A miss runs to a point 0.1 to 0.25 off the target on each axis.
		Vector2 off = Random.insideUnitCircle.normalized * Random.Range(0.1f, 0.25f);
		m_impactPoint = GameUtils.GetVector3NoHeight(target.position);
		if (damage <= 0)
			m_impactPoint += new Vector3(off.x, 0, off.y);
		Vector3 aim = GameUtils.GetVector3AssinHeight(m_impactPoint, start.y);
		transform.LookAt(aim);
		// The run ends by time, not by position: an aim point 6 units away at speed 2 gives 3 s of
		// travel.
		m_lifetime = (aim - start).magnitude / speed;
		enemyCombat = target.GetComponent<CombatComponent>();
		isEnable = true;
		isForceMiss = false;
	}
}
