/*
 * Tracks a battle unit's hit points and turns incoming damage into HP loss, a floating damage
 * number for the Lua UI and a hurt animation. Update copies the shield flag from the sibling
 * SkillComponent every frame. Once HP reaches zero, Update runs preDestroy, which removes the unit
 * from the BattleObjCreator's side lists and counters, stops its movement and destroys the object.
 * Missile instances use a small counter here to cap how many miss effects play on this unit at
 * once. Soldier-type queries match type IDs either exactly or by their thousands group.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatComponent : MonoBehaviour {

	public int m_hp;
	public int m_maxHp;
	public int m_boatType;
	public int m_posIndex;
	public BattleObjCreator shipCreator;
	public GameObject m_hurtPoint;

	public Animator m_anim;
	public boat_anims m_animWithEvent;
	public bool m_isDestroyed;
	public long m_troopID;
	public List<int> m_soldierTypes;
	public string m_name;
	public bool m_isMine;

	/// <summary>
	/// Extra HP that absorbs damage before m_hp does. InitHP resets it to zero, and addHp drains it
	/// first.
	/// </summary>
	public int m_correctionHp = 0;

	private SkillComponent m_skill;
    private bool m_isMonster;

    public bool m_isShield = false;
    public Object m_destroyPrefab;

	private int m_missPCount;  //最大的miss特效数量
	private int m_missPNow;    //当前的miss特效数量

    /// <summary>
    /// Returns true while fewer than m_missPCount (4, set in Awake) miss effects are active. A
    /// Missile calls AddMissP when it plays one and DecMissP when it despawns.
    /// </summary>
    public bool CheckCanPlayMissP()
    {
        if (m_missPNow < m_missPCount)
        {
            return true;
        }
        return false;
    }

    public void AddMissP()
    {
        m_missPNow++;
    }

    public void DecMissP()
    {
        m_missPNow--;
    }


    void Awake ()
	{
		m_missPCount = 4;
		m_missPNow = 0;
		m_isDestroyed = false;
		// Update reads m_skill without a null check, so a SkillComponent must sit on the same
		// object.
		m_skill = GetComponent<SkillComponent>();
	}

	void Start () {
	}

	public void InitHP (int hp, int maxhp) {
		m_hp = hp;
		m_maxHp = maxhp;
		m_correctionHp = 0;
	}

	public void SetCorrectionHP (int hp) {
		m_correctionHp = hp;
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_isShield = m_skill.needUpdateShield;

		if (m_hp <= 0) {
			// preDestroy returns at once once m_isDestroyed is set, so repeated frames with zero
			// HP do not repeat the removal.
			preDestroy ();
            SoundManager.PlayRandom2DSound("sfx_bat_ship_sink", false, 3);
		}
		
		if (m_isDestroyed) {
			updateSink();
		}
	}
	
	/// <summary>
	/// Only negative values change HP: zero or positive hp returns after the checks. A shielded
	/// unit shows a "0" number and takes no damage. Nothing happens for a dead unit or when there
	/// is no main camera.
	/// </summary>
	public void addHp (int hp, bool needPlayHurt = true)
	{
		if (!isAlive () || !Camera.main)
			return;

		if (m_isShield) {
		    Vector3 hpPos = Camera.main.WorldToScreenPoint(m_hurtPoint.transform.position);
		    int hp_x = GameUtils.TransTo2DFlashX ((int)hpPos.x);
		    int hp_y = GameUtils.TransTo2DFlashY ((int)(hpPos.y));
		    LuaMessageMgr.SendMessage("ShowHPAnim", "0" + '\u0001' + hp_x + '\u0001' + hp_y);
		    return;
		}


		if (hp < 0) {
			Vector3 hpPos = Camera.main.WorldToScreenPoint(m_hurtPoint.transform.position);
			int hp_x = GameUtils.TransTo2DFlashX ((int)hpPos.x);
			int hp_y = GameUtils.TransTo2DFlashY ((int)(hpPos.y));
			LuaMessageMgr.SendMessage("ShowHPAnim", hp.ToString() + '\u0001' + hp_x + '\u0001' + hp_y);

            if (needPlayHurt)
			    playHurt ();
		} else {
			return;
		}

		// Damage drains the correction buffer first. With correction 30 and hp -20, the buffer
		// becomes 10 and m_hp is unchanged. With hp -50, m_hp drops by 20 and the buffer becomes
		// 0.
		if (m_correctionHp > 0) {
			if (m_correctionHp >= Mathf.Abs (hp)) {
				m_correctionHp += hp;
			} else {
				m_hp += m_correctionHp + hp;
				m_correctionHp = 0;
			}
		} else {
			// A negative buffer is logged as an error, and the damage then goes straight to m_hp.
			if (m_correctionHp != 0) {
				Debug.LogError ("mistake correction hp");
			}
			m_hp += hp;
		}

		m_hp = Mathf.Clamp (m_hp, 0, m_maxHp);

		// outside the tutorial map battle, damage alone leaves the boat at 1 hp at least
		if (!TutorialMgr.getInstance().isInTutorialMapBattle())
			m_hp = Mathf.Clamp (m_hp, 1, m_maxHp);
	}

    /// <summary>
    /// Because addHp keeps HP at 1 or more outside the tutorial map battle, this is the way HP
    /// reaches 0 there.
    /// </summary>
    public void setDead()
    {
        if (!isAlive())
            return;

        m_hp = 0;
    }

	public void playShoot ()
	{
		if (m_anim != null) {
			m_anim.Play ("Fire");
		}
	}

	public void playHurt ()
	{
		// The hurt animation plays only while the MoveComponent is in the ATTACK state. It prefers
		// the event-driven boat_anims over the plain Animator.
		if (GetComponent<MoveComponent>().m_state != AnimationState.ATTACK)
			return;

		if (m_animWithEvent != null) {
			m_animWithEvent.SwitchAnim ("Hurt");
		} else if (m_anim != null) {
			m_anim.Play ("Hurt");
		}
	}

	public void playIdle ()
	{
		if (m_anim != null) {
			m_anim.Play ("Idle");
		}
	}

	public void playSink ()
	{
		if (m_anim != null) {
			m_anim.Play ("Idle");

		}

		// The sibling ShootBase is asked to process its remaining damage once sinking starts.
		GetComponent<ShootBase>().ProcessLeftDamage();
	}

	void updateSink ()
	{
		// Moves down 0.005 world units per frame, so the sink speed depends on the frame rate.
		transform.Translate (new Vector3 (0, -0.005f, 0), Space.World);
	}

	void preDestroy ()
	{
		if (m_isDestroyed)
			return;

		playSink ();
		m_isDestroyed = true;

		// Attack units leave AttackList and defend units leave DefendList. Main units also lower
		// their side's main counter. The removeTroopInfo calls pass 1 for attack-minor and 0 for
		// both defend types.
		switch (m_boatType) {
		case Constants.SIDE_ATTACK_MAIN:
			shipCreator.MainAttackCount--;
			shipCreator.AttackList.Remove(gameObject);
			break;
		case Constants.SIDE_ATTACK_MINOR:
			shipCreator.AttackList.Remove(gameObject);
            TutorialMgr.getInstance().removeTroopInfo(1);
			break;
		case Constants.SIDE_DEFEND_MAIN:
			shipCreator.MainDefendCount--;
			shipCreator.DefendList.Remove(gameObject);
            TutorialMgr.getInstance().removeTroopInfo(0);
			break;
		case Constants.SIDE_DEFEND_MINOR:
			shipCreator.DefendList.Remove(gameObject);
            TutorialMgr.getInstance().removeTroopInfo(0);
			break;
		default:
			break;
		}

		GetComponent<MoveComponent>().StopMove();

		if (m_destroyPrefab != null) {
			Instantiate(m_destroyPrefab, transform.position, transform.rotation);
		}

		// Destroy takes effect at the end of the frame. The optional m_destroyPrefab effect is
		// spawned before that, at the unit's pose.
		Destroy(gameObject);
	}



	public bool isAlive ()
	{
		return m_hp > 0;
	}

	public bool isCity ()
	{
		// A city is the defend-side main unit placed at the last slot of DefendPos.
		if (m_boatType == Constants.SIDE_DEFEND_MAIN && m_posIndex == shipCreator.DefendPos.Count - 1)
			return true;
		return false;
	}

	public bool isDestroyer ()
	{
        return isTroopSoldierTypeParent(4003000);
	}

	public bool isMain ()
	{
		if (m_boatType == Constants.SIDE_DEFEND_MAIN || m_boatType == Constants.SIDE_ATTACK_MAIN)
			return true;
		return false;
	}

	public bool isTroopSoldierType(int soldiertype)
	{
		for(int i = 0; i < m_soldierTypes.Count; i++)
		{
			if(soldiertype == m_soldierTypes[i])
			{
				return true;
			}
		}
		return false;
	}

	public bool isTroopSoldierTypeParent(int p_soldiertype)
	{
		// Integer division groups IDs by thousands. For example, 4003001 / 1000 = 4003 matches
		// 4003000 / 1000 = 4003.
		int type = p_soldiertype / 1000;
		for (int i = 0; i < m_soldierTypes.Count; i++) {
			if(type == m_soldierTypes[i] / 1000)
			{
				return true;
			}
		}
		return false;
	}

	void sinkRandomRotate ()
	{
		Vector3 rot = transform.eulerAngles;
		// Tilts the unit randomly by up to ±20° on x, ±10° on y and ±30° on z.
		float x = rot.x + UnityEngine.Random.Range (-20.0f, 20.0f);
		float y = rot.y + UnityEngine.Random.Range (-10.0f, 10.0f);
		float z = rot.z + UnityEngine.Random.Range (-30.0f, 30.0f);
		transform.eulerAngles = new Vector3 (x, y, z);
	}

	public void shieldAttacked()
	{
		m_skill.ShieldAttacked ();
	}

    public int GetRealPos(int pos)
    {
        // For slots 0 and 12, the TroopDict value of the first soldier type is added modulo 4. A
        // value of 7 gives 3, so slot 12 becomes 15. m_soldierTypes must be non-empty, and its
        // first entry must be a key in TroopDict.
        if (pos == 0 || pos == 12)
        {
            return (BattleConfig.TroopDict[m_soldierTypes[0]]) % 4 + pos;
        }

        return pos;
    }

    public bool isMonster()
    {
        return m_isMonster;
    }

    public void setIsMonster(bool b)
    {
        m_isMonster = b;
    }
}
