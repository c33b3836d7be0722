/*
 * Missile attack for a city. StartShootRound sets up the round's timing in the base class. While
 * the city is visible, Update fires shots spread over the round, and each shot spawns a pooled
 * skill missile carrying the target's combat component and damage.
 */
using UnityEngine;

/// <summary>
/// 导弹技能攻击
/// </summary>
public class CityShootMissile : ShootBase
{
    public Transform m_shootPoint;
    private bool isinit;
	
	/// <summary>
	/// All missiles are parented under one shared AllMissiles object, created by whichever instance
	/// wakes first.
	/// </summary>
	static GameObject allBullets;
	
	public override void StartShootRound()
	{
		initStartShoot();
		CalcDamageCount();
		InitShoot(BattleConfig.BattleTime.RoundAttackTime, 3, 0.5f);
	}
	/// <summary>
	/// 射击目标
	/// </summary>
	public override void ShootTarget(Transform target, int damage, bool isShootDamage)
	{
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

		GameObject bullet = PoolManager.Spawn("skillmissile");
		bullet.transform.parent = allBullets.transform;
		SkillMissile missile = bullet.GetComponent<SkillMissile>();
		// A null target still gets a missile, but nothing is added to its damage lists.
		if (target != null) {
			missile.enemyCombat.Add(target.GetComponent<CombatComponent>());
			missile.m_damage.Add(damage);
		}
		missile.Init(m_shootPoint.position, target, m_speed, false, Vector3.zero, 0f, damage > 0);
		SoundManager.PlayRandom2DSound("sfx_bat_destroyer_fire",false,4);
	}
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	void Awake()
	{
        isinit = false;
        if (allBullets == null)
        {
            allBullets = new GameObject("AllMissiles");
        }
		base.Awake();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!GetComponent<ObjectZoom>().isVisible) {
			return;
		}
		UpdateShoot();
	}
	
	#region Update
	private void UpdateShoot()
	{
		// While the shot count equals shootCount, ProcessLeftDamage runs every frame.
		if (m_shootNum == shootCount) {
			// 最后轮，将剩余的伤害值赋值
			ProcessLeftDamage();
		} else {
			
			// At m_t 0 this is 0, so the first shot fires at once. With shootCount 3 over
			// shootTime 3, the second shot is due at m_t 1.
			int currShootNum = (int)(m_t * shootCount / shootTime);
			if (currShootNum >= m_shootNum) {
				SelectTarget();
				CalcDamageShoot();
			}
			m_t += Time.deltaTime;
		}
	}
	#endregion
}
