/*
 * A pooled projectile that flies from a start point toward a target's ground position, speeding up
 * horizontally while following a vertical parabola. On arrival it applies damage or plays a miss
 * effect. Init solves for the flight time and vertical acceleration so that height reaches zero
 * just as the horizontal travel ends. Update then steps the flight each frame and calls ProcessEnd
 * when the lifetime runs out. The pool's Spawned and Despawned events reset visibility and
 * particles, and the despawn handler gives back the target's miss-effect slot.
 */
using UnityEngine;

public class Missile : MonoBehaviour {

    private GameObject miss_particle;

    private GameObject hit_particle;

	private GameObject follow_particle;

    public GameObject miss_p_prefab;

	public GameObject hit_p_prefab;

	public GameObject follow_p_prefab;

    private Transform m_target;
    private Vector3 m_impactPoint;              //enemyAim
    private Vector3 m_targetPosition;
    private CombatComponent enemyCombat;
    private Transform mytransform;
    private float m_speed;
	private float m_lifetime;
	private float m_t;
	private bool isEnable;
    private bool isForceMiss;

    //parabola
	private int m_damage;
	private float m_vSpeed;
	private float startY;
	public float m_vAcc;
    public float m_hAcc;  // acceleration
	private Vector3 flyforward;

    private float m_lastFrameSpeed;

    private bool hasPlayMissP;

    private GameObject m_missileMesh;


    // Use this for initialization
    public void OnSpawn (System.Object sender, System.EventArgs e)
    {
        m_t = 0;
        hasPlayMissP = false;
        GameUtils.SetVisible(m_missileMesh, true);
	}
    
    public void OnDespawn(System.Object sender, System.EventArgs e)
    {
        isEnable = false;
        GameUtils.SetVisible(m_missileMesh, true);
        miss_particle.particleSystem.Stop();
        hit_particle.particleSystem.Stop();
		follow_particle.particleSystem.Stop ();

        // Gives back the miss-effect slot this missile took from the target in ProcessEnd.
        if (hasPlayMissP)
        {
            if (enemyCombat != null)
            {
                enemyCombat.DecMissP();
            }
            hasPlayMissP = false;
        }
    }

	void Start () {
	}

    void Awake()
    {
		miss_particle = Object.Instantiate(miss_p_prefab) as GameObject;
        miss_particle.particleSystem.Stop();
        miss_particle.transform.parent = gameObject.transform;

		hit_particle = Object.Instantiate(hit_p_prefab) as GameObject;
		hit_particle.particleSystem.Stop();
		hit_particle.transform.parent = gameObject.transform;

		follow_particle = Object.Instantiate (follow_p_prefab) as GameObject;
		follow_particle.transform.parent = gameObject.transform;
		follow_particle.particleSystem.Stop ();

        mytransform = transform;

        GetComponent<PoolObject>().Spawned += OnSpawn;
        GetComponent<PoolObject>().Despawned += OnDespawn;

        // The prefab must have a child named "missile"; it is hidden on impact and shown again on
        // spawn and despawn.
        m_missileMesh = mytransform.FindChild("missile").gameObject;

        isEnable = false;
    }
	
	// Update is called once per frame
	void Update ()
	{
		if (!isEnable)
			return;

        CheckTarget();
        if (!isEnable)
            return;

        m_t += Time.deltaTime;

        // Midpoint integration. With last speed 2, m_hAcc 4 and dt 0.1, the frame uses 2.2 and
        // stores 2.4, so the distance covered, 0.22, matches constant acceleration exactly.
        float iSpeed = m_lastFrameSpeed + Time.deltaTime * m_hAcc / 2;
        m_lastFrameSpeed = iSpeed + Time.deltaTime * m_hAcc / 2;

		mytransform.Translate(flyforward * iSpeed * Time.deltaTime, Space.World);

		// Height is computed in closed form from startY rather than accumulated, so it does not
		// drift across frames.
		float height = startY + m_vSpeed * m_t + m_t * m_t * m_vAcc / 2;
		// The pitch follows the ratio of vertical to horizontal velocity, so the nose tracks the
		// arc.
		float ang = Mathf.Atan((m_vSpeed + m_t * m_vAcc) / iSpeed) * Mathf.Rad2Deg;
		mytransform.position = new Vector3(mytransform.position.x, height, mytransform.position.z);
		Vector3 rot = new Vector3 (-ang, mytransform.rotation.eulerAngles.y, mytransform.rotation.eulerAngles.z);
		mytransform.rotation = Quaternion.Euler (rot);

		if (m_t >= m_lifetime)
		{
            ProcessEnd();
		}
	}

	void SetStartRotate() {
		float ang = Mathf.Atan(m_vSpeed / m_speed) * Mathf.Rad2Deg;
		Vector3 rot = new Vector3 (-ang, mytransform.rotation.eulerAngles.y, mytransform.rotation.eulerAngles.z);
		mytransform.rotation = Quaternion.Euler (rot);
	}

    private void CheckTarget()
    {
        if (isForceMiss)
            return;

        // A lost or dead target does not stop the flight; the missile still lands but counts as a
        // miss.
        if (m_target == null || enemyCombat == null || !enemyCombat.isAlive())
        {
            isForceMiss = true;
        }


        // A target hidden by ObjectZoom despawns the missile at once, with no impact.
        if (m_target && m_target.GetComponent<ObjectZoom>() &&
            !m_target.GetComponent<ObjectZoom>().isVisible)
        {
            PoolManager.Despawn(gameObject);
        }
    }

    private void ProcessEnd()
    {
        float randomValue = Random.value;
		
        isEnable = false;
        // Pooling waits 0.5 s by default. When a particle plays, the delay is 3 s so the effect
        // finishes before reuse.
        float delay = 0.5f;

        GameUtils.SetVisible(m_missileMesh, false);

		follow_particle.particleSystem.Stop();

        if (enemyCombat == null)
        {
            PoolManager.Despawn(gameObject, delay);
            return;
        }

        // On a miss or zero damage, a shield absorbs the hit. Otherwise a miss effect plays only
        // if the target's cap allows another.
        if (isForceMiss || m_damage <= 0)
        {
            if (enemyCombat.m_isShield)
            {
                enemyCombat.shieldAttacked();
            }
            else if (enemyCombat.CheckCanPlayMissP())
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
            if (enemyCombat.m_isShield)
            {
                enemyCombat.shieldAttacked();
            }
            else
            {
                delay = 3.0f;
                // Damage is passed as a negative amount, the only kind addHp applies.
                enemyCombat.addHp(-m_damage);
                hit_particle.transform.position = enemyCombat.m_hurtPoint.transform.position;
                hit_particle.particleSystem.Play();

                SoundManager.PlayRandom2DSound("sfx_bat_hit_by_destroyer", false, 4);
            }
        }

        PoolManager.Despawn(gameObject, delay);
    }

    public void Init(Vector3 startPos, Transform target, float speed, int damage)
    {
        if (target == null)
        {
            PoolManager.Despawn(gameObject);
            return;
        }

        // The vertical launch speed is 1.4 to 1.6.
        m_vSpeed = 1.5f + Random.Range(-0.1f, 0.1f);
		transform.position = startPos;
        m_target = target;
        
		m_speed = speed;

        float minOffset = 0.1f;
        float maxOffset = 0.25f;

        Vector2 offset = Vector2.zero;
			
        float jitterX = Random.Range(-1.0f, 1.0f);
        // The offset magnitude always lies between 0.1 and 0.25. A jitter of 0.5 gives 0.175, and
        // -0.5 gives -0.175, so a miss never lands within 0.1 of the target on either axis.
        if (jitterX > 0)
        {
            offset.x = minOffset + (maxOffset - minOffset) * jitterX;
        }
        else
        {
            offset.x = -minOffset + (maxOffset - minOffset) * jitterX;
        }

        float jitterZ = Random.Range(-1.0f, 1.0f);
        if (jitterZ > 0)
        {
            offset.y = minOffset + (maxOffset - minOffset) * jitterZ;
        }
        else
        {
            offset.y = -minOffset + (maxOffset - minOffset) * jitterZ;
        }

        float rand = Random.value;

        if(damage > 0)
        {
            // Hits aim at the target's ground point; only missiles without damage use the jittered
            // point.
            m_impactPoint = GameUtils.GetVector3NoHeight(m_target.position);
        }
        else
        {
            m_impactPoint.Set(m_target.position.x + offset.x, 0, m_target.position.z + offset.y);
        }

        // The aim point is raised to the launch height, so the distance below is purely
        // horizontal.
        m_targetPosition = GameUtils.GetVector3AssinHeight(m_impactPoint, transform.position.y);
		startY = startPos.y;
        transform.LookAt(m_targetPosition);

        // v² = u² + 2as, then t = (v − u) / a, which requires a nonzero m_hAcc. With speed 2,
        // m_hAcc 4 and distance 1.5, endSpeed is 4 and the lifetime is 0.5.
        float endSpeed = Mathf.Sqrt(2 * m_hAcc * (m_targetPosition - startPos).magnitude + m_speed * m_speed);
        m_lifetime = (endSpeed - m_speed) / m_hAcc;

		// Chosen so that startY + m_vSpeed·t + m_vAcc·t²/2 = 0 at t = m_lifetime. With startY 1,
		// m_vSpeed 1.5 and a lifetime of 0.5, this gives -14.
		m_vAcc = 2 * (-startY - m_vSpeed * m_lifetime) / (m_lifetime * m_lifetime);

		m_damage = damage;

        enemyCombat = m_target.GetComponent<CombatComponent>();

		// The horizontal heading is fixed at launch, so the ground track is a straight line.
		flyforward = transform.forward.normalized;
        m_lastFrameSpeed = m_speed;
        isEnable = true;
        isForceMiss = false;

		follow_particle.particleSystem.Play ();
		SetStartRotate ();
	}
}
