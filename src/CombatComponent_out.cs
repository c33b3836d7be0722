/*
 * A simpler combat component that applies HP changes, reports damage to the Lua UI, plays hurt and
 * fire animations, and removes the unit from the creator's lists when HP reaches zero. Destruction
 * waits until the ShootBase reports that all shoot damage has finished. The object then sinks
 * while being destroyed after a 3-second delay.
 */
using UnityEngine;

public class CombatComponent_out : MonoBehaviour {

	public int m_hp;
	public int m_maxHp;
	public int m_boatType;
	public int m_posIndex;
	public BattleObjCreator shipCreator;
	public GameObject m_hurtPoint;

	public Animator m_anim;
	public bool m_isDestroyed;
	public long m_troopID;
	public string m_name;
	public bool m_isMine;

	void Awake ()
	{
		m_isDestroyed = false;
	}

	void Start () {
	}

	public void InitHP (int hp, int maxhp) {
		m_hp = hp;
		m_maxHp = maxhp;
	}
	
	// Update is called once per frame
	void Update () {
			
		// preDestroy can return without marking the unit destroyed, so it is retried every frame.
		// The sink sound plays only on the frame the flag actually gets set.
		if (m_hp <= 0 && !m_isDestroyed) {
			preDestroy ();
			if (m_isDestroyed)
				SoundManager.PlayRandom2DSound("sfx_bat_ship_sink", false, 3);
		}
		
		if (m_isDestroyed) {
			updateSink();
		}
	}
	
	/// <summary>
	/// Positive hp heals and negative hp damages, with the result clamped to 0..m_maxHp. Only
	/// damage shows a number and plays the hurt animation.
	/// </summary>
	public void addHp (int hp)
	{
		if (!isAlive ())
			return;

		if (hp < 0) {
			Vector3 hpPos = Camera.main.WorldToScreenPoint(m_hurtPoint.transform.position);
			int hp_x = GameUtils.TransTo2DFlashX ((int)hpPos.x);
			int hp_y = GameUtils.TransTo2DFlashY ((int)(hpPos.y));
			LuaMessageMgr.SendMessage("ShowHPAnim", hp.ToString() + '\u0001' + hp_x + '\u0001' + hp_y);
			playHurt ();
		}

		m_hp += hp;
		m_hp = Mathf.Clamp (m_hp, 0, m_maxHp);
	}

	public void playShoot ()
	{
		// Fire plays only while the MoveComponent_out is in the ATTACK state.
		if (GetComponent<MoveComponent_out>().m_state != AnimationState.ATTACK)
			return;
		if (m_anim != null) {
			m_anim.Play ("Fire");
		}
	}

	public void playHurt ()
	{
		if (GetComponent<MoveComponent_out>().m_state != AnimationState.ATTACK)
			return;
		if (m_anim != null) {
			m_anim.Play ("Hurt");
		}
	}

	void updateSink ()
	{
		// Translates in local space by 0.001 units per frame, with no world-space option.
		transform.Translate (new Vector3 (0, -0.001f,0));
	}

	void preDestroy ()
	{
		if (m_isDestroyed)
			return;
		
		// Destruction is held back until every pending shot's damage has been applied.
		if (!GetComponent<ShootBase>().isAllShootDamageFinish())
			return;

		m_isDestroyed = true;

		switch (m_boatType) {
		case Constants.SIDE_ATTACK_MAIN:
			shipCreator.MainAttackCount--;
			// The counter is lowered before the check, so going below zero is only logged.
			if (shipCreator.MainAttackCount < 0)
				Debug.LogError("Wrong main attack count");
			shipCreator.AttackList.Remove(gameObject);
			break;
		case Constants.SIDE_ATTACK_MINOR:
			shipCreator.AttackList.Remove(gameObject);
			break;
		case Constants.SIDE_DEFEND_MAIN:
			shipCreator.MainDefendCount--;
			if (shipCreator.MainDefendCount < 0)
				Debug.LogError("Wrong main defend count");
			shipCreator.DefendList.Remove(gameObject);
			break;
		case Constants.SIDE_DEFEND_MINOR:
			shipCreator.DefendList.Remove(gameObject);
			break;
		default:
			break;
		}

		GetComponent<MoveComponent>().StopMove();

		// The 3-second delay lets updateSink run before the object disappears.
		Destroy(gameObject, 3.0f);
	}



	public bool isAlive ()
	{
		return m_hp > 0;
	}

	public bool isCity ()
	{
		if (m_boatType == Constants.SIDE_DEFEND_MAIN && m_posIndex == shipCreator.DefendPos.Count - 1)
			return true;
		return false;
	}
}
