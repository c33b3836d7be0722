/*
 * Runs one battle scene on the world map. Ships are spawned into attacker and defender lists and
 * into slot arrays. Each round's damage, reported by troop, type or slot, is gathered in parallel
 * index/damage lists and then shared out among the live ships of the opposite side as shooting
 * orders. Update moves the shared camera between map and battle, sends HP bar strings to the Lua
 * UI, and runs a timed fog effect for some skills. StartRefreshDamage clears a round's lists, the
 * Refresh methods fill them, and DistributeDamage consumes them, so in a round they run in that
 * order before StartBoatFightRound.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleObjCreator : MonoBehaviour 
{
    /// <summary>
    /// Set by zoomSon so the transObjects event fires once per camera transition. toTarget clears
    /// it when the transition ends.
    /// </summary>
    public bool haszoomSon = false;

    public GameObject m_surrenderPrefab;
    private GameObject m_surrenderObj;

	/// <summary>
	/// isTrans_ing on this object is raised when startTransCamera begins a move. It is lowered when
	/// toTarget finishes the move or when EnterBattleFail drops a pending one.
	/// </summary>
	public CameraTypeTransWorld camTrans;

	public Transform AtkBornPos;
	public List<Transform> AtkBackUpPos;
	public List<Transform> AttackPos;

	/// <summary>
	/// Same length as AttackPos, set in Awake. Each element holds the ship occupying that slot, or
	/// null when the slot is empty, which is what getAvailableAtkPos searches for.
	/// </summary>
	public Transform[] AttackPosObj;

	public Transform DefBornPos;
	public List<Transform> DefBackUpPos;
	public List<Transform> DefendPos;

	public Transform[] DefendPosObj;

	// retreat pos
	public Transform[] AtkRetreatPos;

	public Transform[] DefRetreatPos;

	/// <summary>
	/// Static, so all creators share it. Awake fills it once through InitShipTypePrefabs, and it is
	/// indexed by the value that BattleConfig.TroopDict gives for a soldier type.
	/// </summary>
	public static GameObject[] ShipTypePrefabs;

	public List<GameObject> AttackList;

	public List<GameObject> DefendList;

	/// <summary>
	/// Both counts start at 13 in Awake. UpdateAtkList and UpdateDefList count them down, and a
	/// negative value stops further slot compaction.
	/// </summary>
	public int MainAttackCount;
	public int MainDefendCount;

	// camera
	public Transform nearCamera;
	public Transform NormalCamera;
	/// <summary>
	/// Number of frames a camera transition lasts, because deltaT = 1 / changeFrame is added to t
	/// once per frame. For example, 20 frames gives a step of 0.05.
	/// </summary>
	public int changeFrame;
	private float deltaT;
	public delegate void ObjectsZoom(zoomdir zoom_dir, zoomstate zoom_state, float tstart, float tdelta);
	/// <summary>
	/// Raised once per transition by zoomSon with the zoom direction, zoomstate.start, the current
	/// t and the per-frame step.
	/// </summary>
	public event ObjectsZoom transObjects; 

	private float t;
	private Vector3 defaultPos;
	private Quaternion defaultRot;
	private float defaultFov;

	// HP
	private int m_totalAttackHp;
	/// <summary>
	/// The totals are summed from each created ship's maxhp in EnterBattleCreateBoat. They are
	/// reset by Start, Init, EnterBatteleBegin and OnSpawn.
	/// </summary>
	private int m_totalDefendHp;
	private int m_totalMyHp;
	/// <summary>
	/// Raised by EnterBatteleBegin and lowered by the first UpdateTotalHp after it.
	/// </summary>
	private bool m_enterBattleInit;
	/// <summary>
	/// Last percent sent to Lua, used so a message goes out only when the value changes.
	/// m_myHpPerOld starts at -1 so the first real percent always differs.
	/// </summary>
	private int m_attackHPPerOld;
	private int m_defendHpPerOld;
	private int m_myHpPerOld;

	// Skill & Effect
	public bool m_isCastSkillAttacker;

	// BoatHp
	bool m_isBoatHPShow;
	/// <summary>
	/// These flags record whether Lua is showing the selected-ship or city HP panel. Show and Hide
	/// messages are sent only when the state flips.
	/// </summary>
	bool m_isCityHPShow;
	public Transform selectedShip;

	// all points pillar
	public Transform allPoints;
	bool isAllPointsVisible;

	/// <summary>
	/// Set by ReadyToTransIn and consumed by either EnterBattleCreatBoatsEnd, which starts the
	/// camera move, or EnterBattleFail.
	/// </summary>
	public bool m_readyToTransIn;

	/// <summary>
	/// Values stored in CombatComponent.m_boatType. Main ships and reinforcements of a side use
	/// different codes, and the lookup methods filter on them.
	/// </summary>
	private const int BOTSTATE_ATTACKER = 1;
	private const int BOTSTATE_ATK_REINFORCE = 2;
	private const int BOTSTATE_DEFENDER = 3;
	private const int BOTSTATE_DEF_REINFORCE = 4;
	/// <summary>
	/// Compared against MoveComponent.m_state, not m_boatType, to skip dead ships.
	/// </summary>
	private const int BTSTAT_DIED = 5;
	private const int TROOP_CITY = 4901001;
	/// <summary>
	/// Field separator inside every HP string sent to Lua.
	/// </summary>
	private const char HpSplit = '\u0001';

	#region Battle Params

	// Data from packet
	public List<int> DefendIndexs;
	public List<int> DefendDamages;

	/// <summary>
	/// Attacker-side counterpart of DefendIndexs/DefendDamages, merged by slot the same way.
	/// </summary>
	public List<int> AttackIndexs;
	public List<int> AttackDamages;

	/// <summary>
	/// Same merge-by-slot scheme for skill damage. PrePareSkill clears these lists.
	/// </summary>
	public List<int> SkillTargetIndexs;
	public List<int> SkillTargetDamages;

	public SkillShootMissiles m_atkSkill;
	public SkillShootMissiles m_defSkill;
	public int SkillPos;
    /// <summary>
    /// Set by SetNeedDestroy when the camera is not in Normal. toTarget acts on it once the camera
    /// gets back to Normal.
    /// </summary>
    public bool isNeedDespawn = false;

    private SkillConfig skillconfig;
	#endregion

	/// <summary>
	/// -1 until a ship with istroopMine == 1 is created. SetBoatDead uses it to decide when an
	/// enemy loss should be shown on the hero head.
	/// </summary>
	private int myTroopSide;
	private Animator base_anim_control;
	/// <summary>
	/// Static "AllBattle" object shared by every creator. All spawned ships are parented under it.
	/// </summary>
	private static GameObject s_battleObjectRoot;

	// skill fog
	private int m_skillFogState;
	private float m_skillFogT;
	private float m_skillFogTCount;
	private float m_skillFogInT;
	private float m_skillFogOutT;
	private float m_skillFogKeepT;
	private float m_skillFogLerp;
	private float m_skillFogStartDis;
	private float m_skillFogEndDis;

	/// <summary>
	/// Set to 1 by EnterBatteleBegin. Here it only appears in log text.
	/// </summary>
	public int m_damagePacketIndex;

	public CameraState m_cameraState;
	private CameraPara m_CameraFrom;
	private CameraPara m_CameraTo;
	private CameraPara m_cameraDefault;

	#region Camera
	/// <summary>
	/// Code compares these states by their order. Every state after Far counts as a transition in
	/// progress: startTransCamera refuses it, toTarget animates it and isZoom reports it.
	/// Reordering the members would change all three.
	/// </summary>
	public enum CameraState
	{
		Near,
		Normal,
		Far,
		NormalToNear,
		NearToNormal,
		NormalToFar,
		FarToNormal,
		FarAway,
	}
	/// <summary>
	/// Mutable snapshot of a camera pose. The same three instances are reused through Set instead
	/// of being reallocated.
	/// </summary>
	public class CameraPara
	{
		public Vector3 pos;
		public Quaternion rot;
		public float fov;
		public CameraPara()
		{
			
		}
		public void Set(Vector3 p, Quaternion r, float f)
		{
			pos = p;
			rot = r;
			fov = f;
		}
		public void debugout()
		{
			Debug.Log(pos.ToString());
			Debug.Log(rot.ToString());
			Debug.Log(fov);
		}
	}
	#endregion

    /// <summary>
    /// Takes the world map camera, creates the shared root once, and resets HP and UI state. It
    /// sets the transition step from changeFrame and records the default camera pose. It needs a
    /// scene object named "skillconfig" that carries a SkillConfig component.
    /// </summary>
    private void Start()
    {
        NormalCamera = WorldMapConfig.mainCamera;

        if (s_battleObjectRoot == null)
        {
            s_battleObjectRoot = new GameObject("AllBattle");
        }

        m_totalMyHp = 0;
        m_totalAttackHp = 0;
        m_totalDefendHp = 0;
        m_myHpPerOld = -1;
        m_attackHPPerOld = 0;
        m_defendHpPerOld = 0;

        t = 0;

        m_isBoatHPShow = false;
        m_isCityHPShow = false;

        // Float division, so a changeFrame of 0 gives an infinite step, and toTarget then finishes
        // a transition on its first frame.
        deltaT = 1.0f / (float)changeFrame;

        initCamera();

        Common.SetObjectVisible(allPoints, false);
        isAllPointsVisible = false;

        m_readyToTransIn = false;
        m_enterBattleInit = false;
        isNeedDespawn = false;
        skillconfig = GameObject.Find("skillconfig").GetComponent<SkillConfig>();
        // These defaults are the same timings and distance that the non-gas branch of CastSkill
        // passes to StartSkillFogIn.
        m_skillFogTCount = 7.4f;
        m_skillFogInT = 0.8f;
        m_skillFogOutT = 3.2f;
        m_skillFogLerp = 150.0f;
        RenderSettings.fogEndDistance = m_skillFogLerp;

        // The tutorial camera is switched on only when a tutorial map battle is running and the
        // reference is assigned.
        if (TutorialMgr.getInstance().isInTutorialMapBattle() && m_FTEBattleCamera != null)
        {
            m_FTEBattleCamera.enabled = true;
        }
        
    }

    #region Debug

    /// <summary>
    /// Debug toggle that flips the visibility of the allPoints marker object.
    /// </summary>
    public void SwitchBattlePointOnOff()
    {
        if (isAllPointsVisible)
        {
            Common.SetObjectVisible(allPoints, false);
            isAllPointsVisible = false;
        }
        else
        {
            Common.SetObjectVisible(allPoints, true);
            isAllPointsVisible = true;
        }
    }

    #endregion

    #region Actions

    /// <summary>
    /// Same reset as the start of EnterBatteleBegin, without the battle flags.
    /// </summary>
    private void Init()
	{
		m_totalMyHp = 0;
		m_totalAttackHp = 0;
		m_totalDefendHp = 0;
		m_myHpPerOld = -1;
		m_attackHPPerOld = 0;
		m_defendHpPerOld = 0;
	}

	/// <summary>
	/// Debug check against a reported HP. Only main attackers are searched, reinforcements are
	/// skipped, and the first ship matching both troop id and soldier type is compared. A mismatch
	/// logs both values. If nothing matches, a "not exist" error is logged.
	/// </summary>
	public void CheckAttackerHP(long troopid, int soldiertype, int hp)
	{
		foreach (GameObject attacker in AttackList)
		{
			CombatComponent c = attacker.GetComponent<CombatComponent>();
			// attacker
			if (c.m_boatType != BOTSTATE_ATTACKER)
			{
				continue;
			}
			if (c.m_troopID == troopid && c.isTroopSoldierType(soldiertype))
			{
				if (hp != c.m_hp)
				{
					Debug.LogError(m_damagePacketIndex.ToString() + " attacker:" + troopid.ToString() + " type:" + soldiertype + " hp not equal");
					Debug.LogError("True hp is:" + c.m_hp);
					Debug.LogError("Expected hp is" + hp);
				}
				return;
			}
		}
		Debug.LogError("attacker:" + troopid.ToString() + " type:" + soldiertype + " not exist");
	}

	public void CheckDefenderHP(long troopid, int soldiertype, int hp)
	{
		foreach (GameObject defender in DefendList)
		{
			CombatComponent c = defender.GetComponent<CombatComponent>();
			// defender
			if (c.m_boatType != BOTSTATE_DEFENDER)
			{
				continue;
			}
			if (c.m_troopID == troopid && c.isTroopSoldierType(soldiertype))
			{
				if (hp != c.m_hp)
				{
					Debug.LogError(m_damagePacketIndex.ToString() + " defender:" + troopid.ToString() + " type:" + soldiertype + " hp not equal");
					Debug.LogError("True hp is:" + c.m_hp);
					Debug.LogError("Expected hp is" + hp);
				}
				return;
			}
		}
		Debug.LogError("defender:" + troopid.ToString() + " type:" + soldiertype + " not exist");
	}

	/// <summary>
	/// Adds damage under the slot of the first ship matching the troop. Attackers are searched
	/// first, then defenders. A reinforcement matches on troop id alone, while a main ship must
	/// also match the parent soldier type. Nonpositive damage and unmatched troops change nothing,
	/// and no log is written.
	/// </summary>
	public void RefreshTroopDamage(long troopid, int soldiertype_parent, int damage)
	{
		if (damage <= 0)
		{
			return;
		}

		// attacker
		for (int i = 0; i < AttackList.Count; i++)
		{
			CombatComponent c = AttackList[i].GetComponent<CombatComponent>();
			if (c.m_troopID == troopid)
			{
				if(c.m_boatType == BOTSTATE_ATK_REINFORCE || c.isTroopSoldierTypeParent(soldiertype_parent))
				{
					int pos = c.m_posIndex;
					int index = AttackIndexs.IndexOf(pos);
					if (index < 0)
					{
						AttackIndexs.Add(pos);
						AttackDamages.Add(damage);
					}
					else
					{
						AttackDamages[index] = AttackDamages[index] + damage;
					}
					
					return;
				}
			}
		}

		// defender
		CombatComponent c2;
		for (int i = 0; i < DefendList.Count; i++)
		{
			c2 = DefendList[i].GetComponent<CombatComponent>();
			if (c2.m_troopID == troopid)
			{
				if (c2.m_boatType == BOTSTATE_DEF_REINFORCE || c2.isTroopSoldierTypeParent(soldiertype_parent))
				{
					int pos = c2.m_posIndex;
					int index = DefendIndexs.IndexOf(pos);
					if (index < 0)
					{
						DefendIndexs.Add(pos);
						DefendDamages.Add(damage);
					}
					else
					{
						DefendDamages[index] = DefendDamages[index] + damage;
					}
					return;
				}
			}
		}
		
	}

	/// <summary>
	/// Main-attacker-only variant matching the exact soldier type. It logs an error when no ship
	/// matches.
	/// </summary>
	public void RefreshAttackerByID(long troopid, int soldiertype, int damage)
	{
		if (damage <= 0)
		{
			return;
		}
		Debug.Log(m_damagePacketIndex.ToString() + ": Refresh attacker:" + troopid.ToString() + " type:" + soldiertype + " damage:" + damage);
		foreach (GameObject attacker in AttackList)
		{
			CombatComponent c = attacker.GetComponent<CombatComponent>();
			// attacker
			if (c.m_boatType != BOTSTATE_ATTACKER)
			{
				continue;
			}
			if (c.m_troopID == troopid && c.isTroopSoldierType(soldiertype))
			{
				int pos = c.m_posIndex;
				int index = AttackIndexs.IndexOf(pos);
				if (index < 0)
				{
					AttackIndexs.Add(pos);
					AttackDamages.Add(damage);
				}
				else
				{
					AttackDamages[index] = AttackDamages[index] + damage;
				}
				
				return;
			}
		}
		Debug.LogError("mistake refresh attacker");
	}

	/// <summary>
	/// Reinforcement variant: among attackers tagged BOTSTATE_ATK_REINFORCE, the troop id alone
	/// picks the ship.
	/// </summary>
	public void RefreshAttackReinforceByID(long troopid, int damage)
	{
		if (damage <= 0)
		{
			return;
		}
		foreach (GameObject attacker in AttackList)
		{
			CombatComponent c = attacker.GetComponent<CombatComponent>();
			// attacker
			if (c.m_boatType != BOTSTATE_ATK_REINFORCE)
			{
				continue;
			}
			if (c.m_troopID == troopid)
			{
				int pos = c.m_posIndex;
				int index = AttackIndexs.IndexOf(pos);
				if (index < 0)
				{
					AttackIndexs.Add(pos);
					AttackDamages.Add(damage);
				}
				else
				{
					AttackDamages[index] = AttackDamages[index] + damage;
				}
				
				return;
			}
		}
		Debug.LogError("mistake refresh attack reinforce");
	}

	/// <summary>
	/// Defender mirror of RefreshAttackerByID: only main defenders, exact soldier type.
	/// </summary>
	public void RefreshDefenderByID(long troopid, int soldiertype, int damage)
	{
		if (damage <= 0)
		{
			return;
		}
		Debug.Log(m_damagePacketIndex.ToString() + ": Refresh defender:" + troopid.ToString() + " type:" + soldiertype + " damage:" + damage);
		foreach (GameObject defender in DefendList)
		{
			CombatComponent c = defender.GetComponent<CombatComponent>();
			// defender
			if (c.m_boatType != BOTSTATE_DEFENDER)
			{
				continue;
			}
			if (c.m_troopID == troopid && c.isTroopSoldierType(soldiertype))
			{
				int pos = c.m_posIndex;
				int index = DefendIndexs.IndexOf(pos);
				if (index < 0)
				{
					DefendIndexs.Add(pos);
					DefendDamages.Add(damage);
				}
				else
				{
					DefendDamages[index] = DefendDamages[index] + damage;
				}
				
				return;
			}
		}
		Debug.LogError("mistake refresh defender");
	}

	/// <summary>
	/// Defender mirror of RefreshAttackReinforceByID.
	/// </summary>
	public void RefreshDefenderReinforceByID(long troopid,int damage)
	{
		if (damage <= 0)
		{
			return;
		}
		foreach (GameObject defender in DefendList)
		{
			CombatComponent c = defender.GetComponent<CombatComponent>();
			// defender
			if (c.m_boatType != BOTSTATE_DEF_REINFORCE)
			{
				continue;
			}
			if (c.m_troopID == troopid)
			{
				int pos = c.m_posIndex;
				int index = DefendIndexs.IndexOf(pos);
				if (index < 0)
				{
					DefendIndexs.Add(pos);
					DefendDamages.Add(damage);
				}
				else
				{
					DefendDamages[index] = DefendDamages[index] + damage;
				}
				
				return;
			}
		}
		Debug.LogError("mistake refresh defender reinforce");
	}

	/// <summary>
	/// Merges by slot. For example, slot 5 hit for 30 and then 20 leaves one entry, 5 → 50.
	/// </summary>
	public void RefreshAttackByPos(int pos, int damage)
	{
		if (damage <= 0)
		{
			return;
		}
		int index = AttackIndexs.IndexOf(pos);
		if (index < 0)
		{
			AttackIndexs.Add(pos);
			AttackDamages.Add(damage);
		}
		else
		{
			AttackDamages[index] = AttackDamages[index] + damage;
		}
	}

	/// <summary>
	/// Turns an id into a slot through BattleConfig.TroopDict and then merges like
	/// RefreshAttackByPos.
	/// </summary>
	public void RefreshAttack(int id, int damage)
	{
		int pos = BattleConfig.TroopDict[id];
		RefreshAttackByPos(pos, damage);
	}

	public void RefreshDefendByPos(int pos, int damage)
	{
		if (damage <= 0)
		{
			return;
		}
		int index = DefendIndexs.IndexOf(pos);
		if (index < 0)
		{
			DefendIndexs.Add(pos);
			DefendDamages.Add(damage);
		}
		else
		{
			DefendDamages[index] = DefendDamages[index] + damage;
		}
	}

	/// <summary>
	/// The TroopDict lookup runs first even for TROOP_CITY, whose slot is then replaced by the last
	/// defend slot.
	/// </summary>
	public void RefreshDefend(int id, int damage)
	{
		int pos = BattleConfig.TroopDict[id];
		if (id == TROOP_CITY)
		{
			pos = DefendPos.Count - 1;
		}
		
		RefreshDefendByPos(pos, damage);
	}

	/// <summary>
	/// Adds another soldier type to a ship that already exists. The slot is derived as in
	/// EnterBattleCreateBoat for main ships: 99 means the last defend slot, and any other value is
	/// TroopDict[boattype] % 4 + pos. For example, type value 6 with pos 4 gives 6 % 4 + 4 = 6. A
	/// missing ship at the slot is logged and ignored.
	/// </summary>
	public void RefreshBoatType(int pos, int boattype, int isattacker)
	{
		if (pos == 99)
		{
			pos = DefendPos.Count - 1;
		}
		else
		{
            int ShipTypeAndLevel = BattleConfig.TroopDict[boattype];
            pos = ShipTypeAndLevel % 4 + pos;
		}
		if (isattacker == 1)
		{
			if (AttackPosObj[pos] == null)
			{
				Debug.Log("Wrong refresh boat type");
				return;
			}
			AttackPosObj[pos].GetComponent<CombatComponent>().m_soldierTypes.Add(boattype);
		}
		else
		{
			if (DefendPosObj[pos] == null)
			{
				Debug.LogError("Wrong refresh boat type");
				return;
			}
			DefendPosObj[pos].GetComponent<CombatComponent>().m_soldierTypes.Add(boattype);
		}
	}

	/// <summary>
	/// Spawns eight attacker ships with troop ids 0–7 at slots 4–11. Names come at random from the
	/// first 12 fake names and types from the first 4 fake types, since Random.Range with ints
	/// excludes the top value. Each ship has 100/100 HP and is not the player's. They are created
	/// as reinforcements, so the slot is used exactly as given.
	/// </summary>
	public void CreateFakeForKve()
	{
		for (int i = 0; i < 8; ++i)
		{
			int pos = i + 4;
			EnterBattleCreateBoat(i, KveFakeConfig.fakeTroopNames[Random.Range(0, 12)], KveFakeConfig.fakeTroopTypes[Random.Range(0, 4)], pos, 100, 100, BOTSTATE_ATTACKER, 0, true);
		}
	}

	/// <summary>
	/// Spawns one ship for a troop and registers it in the side list, slot array and HP totals. An
	/// isattacker equal to BOTSTATE_ATTACKER builds an attacker, and any other value builds a
	/// defender.
	/// </summary>
	public void EnterBattleCreateBoat(long troopid, string troopname, int soldiertype, int pos, int hp, int maxhp, int isattacker, int istroopMine, bool isreinforce, bool isinbattle = false,int ismonster=0)
	{
		int shipType = BattleConfig.TroopDict[soldiertype];
		// maxhp is added to the side total before the hp check, so troops arriving dead still
		// count in the total while no ship is spawned for them.
		if (isattacker == BOTSTATE_ATTACKER)
		{
			m_totalAttackHp += maxhp;
		}
		else
		{
			m_totalDefendHp += maxhp;
		}
		if (hp <= 0)
		{
			return;
		}
		// Main ships get an offset by ship family: 99 maps to the last defend slot, otherwise
		// shipType % 4 is added to pos. Example: shipType 9 with pos 4 gives 9 % 4 + 4 = 5.
		// Reinforcements keep pos as given.
		if (!isreinforce)
		{
			if (pos == 99)
			{
				pos = DefendPos.Count - 1;
			}
			else
			{
                pos = shipType % 4 + pos;
			}
		}

		GameObject createdBoat = null;
		CombatComponent combatComponent = null;
		// Init Boat
		if (isattacker == BOTSTATE_ATTACKER)
		{
			// The ship is placed at the chosen slot's transform. Writing AttackPosObj[pos]
			// replaces whatever reference was there before.
			createdBoat = Instantiate(ShipTypePrefabs[shipType], AttackPos[pos].position, AttackPos[pos].rotation) as GameObject;
			createdBoat.GetComponent<ShootBase>().isAttacker = true;
			combatComponent = createdBoat.GetComponent<CombatComponent>();
			if (isreinforce)
			{
				combatComponent.m_boatType = BOTSTATE_ATK_REINFORCE;
			}
			else
			{
				combatComponent.m_boatType = BOTSTATE_ATTACKER;
			}
			AttackPosObj[pos] = createdBoat.transform;
			AttackList.Add(createdBoat);
		}
		else
		{
			createdBoat = Instantiate(ShipTypePrefabs[shipType], DefendPos[pos].position, DefendPos[pos].rotation) as GameObject;
			createdBoat.GetComponent<ShootBase>().isAttacker = false;
			combatComponent = createdBoat.GetComponent<CombatComponent>();
			if (isreinforce)
			{
				combatComponent.m_boatType = BOTSTATE_DEF_REINFORCE;
			}
			else
			{
				combatComponent.m_boatType = BOTSTATE_DEFENDER;
			}
			DefendPosObj[pos] = createdBoat.transform;
			DefendList.Add(createdBoat);
		}

		#region Init Boat
		// The shared root keeps every spawned ship under one "AllBattle" object.
		createdBoat.transform.parent = s_battleObjectRoot.transform; 
		createdBoat.GetComponent<MoveComponent>().StopMove();
		// size change
		createdBoat.GetComponent<ObjectZoom>().Parent = transform;
		// visible off
		if (!isinbattle)
		{
			createdBoat.GetComponent<ObjectZoom>().isVisible = false;
			createdBoat.transform.localScale = Vector3.one * createdBoat.GetComponent<ObjectZoom>().smallscale;
			Common.SetObjectVisible(createdBoat.transform, false);
		}
		else
		{
			createdBoat.GetComponent<ObjectZoom>().isVisible = true;
		}
		// Give Refs
		createdBoat.GetComponent<ShootBase>().shipCreator = this;
		combatComponent.shipCreator = this;
		createdBoat.GetComponent<MoveComponent>().shipCreator = this;

		combatComponent.m_posIndex = pos;
		combatComponent.InitHP(hp, maxhp);
		combatComponent.m_troopID = troopid;
		combatComponent.m_soldierTypes.Add(soldiertype);
		combatComponent.m_name = troopname;
		// Only the player's ships add to m_totalMyHp, which UpdateMyHp uses as the 100% reference,
		// and they fix myTroopSide.
		if (istroopMine == 1)
		{
			combatComponent.m_isMine = true;
			m_totalMyHp += maxhp;
			myTroopSide = (isattacker == BOTSTATE_ATTACKER) ? BOTSTATE_ATTACKER : BOTSTATE_DEFENDER;
		}
		else
		{
			combatComponent.m_isMine = false;
		}
		// For a monster troop, the material swap and setIsMonster(true) happen only when the
		// prefab has MonsterChangeMat. Without that component, setIsMonster is not called.
		if (ismonster == 0)
		{
			combatComponent.setIsMonster(false);
		}
		else
		{
			if (createdBoat.GetComponent<MonsterChangeMat>() != null)
			{
				createdBoat.GetComponent<MonsterChangeMat>().ChangeToMonsterMat();
				combatComponent.setIsMonster(true);
			}
		}

		#endregion

		// city init
		if (combatComponent.isCity())
		{
			combatComponent.transform.GetComponent<CityShootShell>().Init(this);
		}
		CheckShowShadow(createdBoat, isattacker);
		
	}

	/// <summary>
	/// Passes the side code to the prefab's MonsterChangeShadow if it has one. Otherwise it does
	/// nothing.
	/// </summary>
	public void CheckShowShadow(GameObject boat, int isattack)
	{
		MonsterChangeShadow monstershadow = boat.GetComponent<MonsterChangeShadow>();
		if (monstershadow != null)
		{
			monstershadow.ShowMonsterShadow(isattack);
		}
	}

	/// <summary>
	/// Starts a damage round by emptying all four per-round lists and each ship's ShootBase damage
	/// record.
	/// </summary>
	public void StartRefreshDamage()
	{
		AttackIndexs.Clear();
		AttackDamages.Clear();
		DefendIndexs.Clear();
		DefendDamages.Clear();
		for (int i = 0; i < AttackList.Count; i++)
		{
			AttackList[i].GetComponent<ShootBase>().resetDamage();
		}
		for (int i = 0; i < DefendList.Count; i++)
		{
			DefendList[i].GetComponent<ShootBase>().resetDamage();
		}
	}

	/// <summary>
	/// Attacker losses are handed to defenders as shots first, then defender losses to attackers.
	/// </summary>
	public void DistributeDamage()
	{
		DistributeAttackDamage();
		DistributeDefendDamage();
	}

	/// <summary>
	/// Turns the damage attackers took into shooting orders for defenders. Each live defender gets
	/// addDamage(attacker slot, amount) pairs drawn in order from AttackIndexs/AttackDamages, and
	/// AttackDamages is decremented in place as it is used. The pointer loopAIndex walks the
	/// entries: a defender may take part of one entry or span several, and the last live defender
	/// takes everything left from the pointer onward.
	/// </summary>
	private void DistributeAttackDamage()
	{
		// log
		if (AttackIndexs.Count != AttackDamages.Count)
		{
			Debug.LogError("attacker hurt data not correct");
		}
		if (AttackList.Count <= 0)
		{
			Debug.LogError("all attacker dead but still get damage");
		}

		// Dead ships, whose MoveComponent state is BTSTAT_DIED, are not counted and get no share.
		int realDefenderCount = DefendList.Count;
		for(int i=0;i<DefendList.Count;i++)
		{
			if(DefendList[i].GetComponent<MoveComponent>().m_state == BTSTAT_DIED)
			{
				realDefenderCount--;
			}
		}
		// With no live defender, nothing is assigned and the attacker lists are left as they are.
		if (realDefenderCount <= 0)
		{
			if (AttackIndexs.Count > 0)
			{
				Debug.LogError("no defend boats can attack but attacker still hurt");
			}
			return;
		}
		Debug.Log("Attack damage start.............");
		for (int i = 0; i < AttackIndexs.Count; i++)
		{
			Debug.Log(AttackIndexs[i] + ":" + AttackDamages[i]);
		}
		if (AttackIndexs.Count == 0)
		{
			return;
		}
		int allDamage = 0;
		for (int i = 0; i < AttackIndexs.Count; i++)
		{
			allDamage += AttackDamages[i];
		}
		if (allDamage <= 0)
		{
			Debug.LogError("impossible, attacker hurt but damage count is 0");
		}
		// Attacker damage totals are spread across live defenders: each gets allDamage / live
		// defender count, with the last one taking whatever is left. Example: 10 damage over 3
		// defenders gives 3, 3, then the remaining 4.
		int avgDamage = allDamage / realDefenderCount;
		// The share is floored at 1, so small totals go 1 at a time. Example: 2 damage on one slot
		// with 3 live defenders gives the first two defenders 1 each, and the third finds the
		// total at 0.
		if (avgDamage == 0)
		{
			avgDamage = 1;
		}

		int realDamage = avgDamage;
		int loopAIndex = 0;
		int count = 0;
		for (int j = 0; j < DefendList.Count; j++)
		{
			if (DefendList[j].GetComponent<MoveComponent>().m_state == BTSTAT_DIED)
			{
				continue;
			}
			// Once the total is used up, each remaining live defender gets a zero-damage shot at a
			// randomly chosen attacker's slot.
			if (allDamage == 0)
			{
				DefendList[j].GetComponent<ShootBase>().addDamage(AttackList[Random.Range(0, AttackList.Count)].GetComponent<CombatComponent>().m_posIndex, 0);
			}
			else
			{
				// The last live defender's sweep also picks up the unspent remainder of a partly
				// used entry, since its value was reduced in place.
				if (count == realDefenderCount - 1)
				{
					for (int k = loopAIndex; k < AttackIndexs.Count; k++)
					{
						DefendList[j].GetComponent<ShootBase>().addDamage(AttackIndexs[k], AttackDamages[k]);
					}
					return;
				}
				realDamage = avgDamage;
				// Example: entries [5, 4] and a share of 3. The first defender takes 3 from entry
				// 0, leaving 2. The second takes those 2, moves on, and takes 1 from entry 1,
				// leaving 3 for later defenders.
				while (realDamage > 0)
				{
					if (realDamage <= AttackDamages[loopAIndex])
					{  
						AttackDamages[loopAIndex] = AttackDamages[loopAIndex] - realDamage;
						DefendList[j].GetComponent<ShootBase>().addDamage(AttackIndexs[loopAIndex], realDamage);
						allDamage = allDamage - realDamage;
						realDamage = 0;
						if (AttackDamages[loopAIndex] == 0)
						{   
							// The pointer stays on the last entry once it is spent.
							if (loopAIndex < AttackIndexs.Count - 1)
							{
								loopAIndex++;
							}
						}
					}
					else
					{
						DefendList[j].GetComponent<ShootBase>().addDamage(AttackIndexs[loopAIndex], AttackDamages[loopAIndex]);
						allDamage = allDamage - AttackDamages[loopAIndex];
						realDamage = realDamage - AttackDamages[loopAIndex];
						loopAIndex++;
						if (loopAIndex >= AttackIndexs.Count && allDamage != 0)
						{
							Debug.LogError("Wrong damage count");
						}
					}
				}
				count++;
			}
		}
	}

	/// <summary>
	/// Mirror of DistributeAttackDamage: the damage defenders took becomes shooting orders for live
	/// attackers. There are three differences. A slot-99 entry, if it is not the only entry, is
	/// kept out of the shared total. The share is floored at 1 only when the total is nonzero. The
	/// last attacker ends the loop with break.
	/// </summary>
	private void DistributeDefendDamage()
	{
		// log
		//distribute defender
		if (DefendIndexs.Count != DefendDamages.Count)
		{
			Debug.LogError("defender hurt data not correct");
		}
		if (DefendList.Count <= 0)
		{
			Debug.LogError("all defender dead but still get damage");
		}

		int realAttackerCount = AttackList.Count;
		for(int i=0;i<AttackList.Count;i++)
		{
			if(AttackList[i].GetComponent<MoveComponent>().m_state == BTSTAT_DIED)
			{
				realAttackerCount--;
			}
		}
		if (realAttackerCount <= 0)
		{
			if (DefendIndexs.Count > 0)
			{
				Debug.LogError("no attack boats can attack but defender still hurt");
			}
			return;
		}
		Debug.Log("defend damage start.............");
		for (int i = 0; i < DefendIndexs.Count; i++)
		{
			Debug.Log(DefendIndexs[i] + ":" + DefendDamages[i]);
		}
		if (DefendIndexs.Count == 0)
		{
			return;
		}

		int allDamage = 0;
		bool checkDestroyerSkill = false;
		int destroyerIndex = -1;
		for (int i = 0; i < DefendIndexs.Count; i++)
		{
			// Entries are merged by slot, so there is at most one slot-99 entry. If it is the only
			// entry, it is shared like any other.
			if (DefendIndexs[i] == 99 && DefendIndexs.Count > 1)
			{
				destroyerIndex = i;
				checkDestroyerSkill = true;
			}
			else
			{
				allDamage += DefendDamages[i];
			}
		}
		if (allDamage <= 0)
		{
			Debug.LogError("impossible, defender hurt but damage count is 0");
		}
		// A zero total keeps the share at 0, and then every live attacker gets a zero-damage shot
		// at a random defender's slot.
		int avgDamage = allDamage / realAttackerCount;
		if (allDamage != 0 && avgDamage == 0)
		{
			avgDamage = 1;
		}
		int realDamage = avgDamage;
		int loopBIndex = 0;
		int count = 0;

		for (int j = 0; j < AttackList.Count; j++)
		{
			if (AttackList[j].GetComponent<MoveComponent>().m_state == BTSTAT_DIED)
			{
				continue;
			}
			// Only the first live destroyer takes the whole position-99 entry, and then the flag
			// is cleared. Every live ship, that destroyer too, then takes its share of the rest.
			if (checkDestroyerSkill && AttackList[j].GetComponent<CombatComponent>().isDestroyer())
			{
				// deal destroyer's damage to all
				AttackList[j].GetComponent<ShootBase>().addDamage(DefendIndexs[destroyerIndex], DefendDamages[destroyerIndex]);
				checkDestroyerSkill = false;
				
			}
			{
				if (allDamage == 0)
				{
					AttackList[j].GetComponent<ShootBase>().addDamage(DefendList[Random.Range(0, DefendList.Count)].GetComponent<CombatComponent>().m_posIndex, 0);
				}
				else
				{
					if (count == realAttackerCount - 1)
					{
						for (int k = loopBIndex; k < DefendIndexs.Count; k++)
						{
							// The position-99 entry set aside for a destroyer is skipped by the final
							// sweep, so it is not credited twice.
							if (k == destroyerIndex)
							{
								continue;
							}
							AttackList[j].GetComponent<ShootBase>().addDamage(DefendIndexs[k], DefendDamages[k]);
						}
						break;
					}
					realDamage = avgDamage;
					while (realDamage > 0)
					{
						// Stepping over the reserved entry moves the pointer without spending any
						// of the current share.
						if (loopBIndex == destroyerIndex)
						{
							loopBIndex++;
						}
						else if (realDamage <= DefendDamages[loopBIndex])
						{  
							DefendDamages[loopBIndex] = DefendDamages[loopBIndex] - realDamage;
							AttackList[j].GetComponent<ShootBase>().addDamage(DefendIndexs[loopBIndex], realDamage);
							allDamage = allDamage - realDamage;
							realDamage = 0;
							if (DefendDamages[loopBIndex] == 0)
							{  
								if (loopBIndex < DefendIndexs.Count - 1)
								{
									loopBIndex++;
								}
							}
						}
						else
						{
							AttackList[j].GetComponent<ShootBase>().addDamage(DefendIndexs[loopBIndex], DefendDamages[loopBIndex]);
							allDamage = allDamage - DefendDamages[loopBIndex];
							realDamage = realDamage - DefendDamages[loopBIndex];
							loopBIndex++;
							if (loopBIndex >= DefendIndexs.Count && realDamage != 0)
							{
								Debug.LogError("Wrong damage count");
							}
						}
					}
					count++;
				}
			}
			
		}
	}

	/// <summary>
	/// Starts a shooting round on every ship not in BTSTAT_DIED, attackers first. It should follow
	/// DistributeDamage so each ShootBase has its orders.
	/// </summary>
	public void StartBoatFightRound()
	{
		for (int i = 0; i < AttackList.Count; i++)
		{
			if (AttackList[i].GetComponent<MoveComponent>().m_state == BTSTAT_DIED)
			{
				continue;
			}
			AttackList[i].GetComponent<ShootBase>().StartShootRound();
		}
		for (int i = 0; i < DefendList.Count; i++)
		{
			if (DefendList[i].GetComponent<MoveComponent>().m_state == BTSTAT_DIED)
			{
				continue;
			}
			DefendList[i].GetComponent<ShootBase>().StartShootRound();
		}
	}

	/// <summary>
	/// Call before creating the ships: it zeroes the HP totals that EnterBattleCreateBoat then
	/// rebuilds. It also resets the percent caches, hides both HP panels, restarts the packet
	/// counter at 1 and clears myTroopSide until the player's ship appears.
	/// </summary>
	public void EnterBatteleBegin()
	{
		m_totalAttackHp = 0;
		m_totalDefendHp = 0;
		m_totalMyHp = 0;
		m_myHpPerOld = -1;
		m_attackHPPerOld = 0;
		m_defendHpPerOld = 0;
		m_enterBattleInit = true;

		m_isBoatHPShow = false;
		m_isCityHPShow = false;
		
        m_damagePacketIndex = 1;

		// sound
		myTroopSide = -1;

        Loading.is_loading_battle_scene = true;
	}

	/// <summary>
	/// The camera move into battle starts only if ReadyToTransIn was called earlier. The flag is
	/// consumed, so later calls do nothing.
	/// </summary>
	public void EnterBattleCreatBoatsEnd()
	{
		if (m_readyToTransIn)
		{
			startTransCamera();
            m_readyToTransIn = false;
		}
	}

    /// <summary>
    /// Drops a pending move without starting it, lowering camTrans.isTrans_ing so the camera helper
    /// is not left marked as moving.
    /// </summary>
    public void EnterBattleFail()
    {
        if(m_readyToTransIn)
        {
            //temporary solution.
            camTrans.isTrans_ing = false;
            m_readyToTransIn = false;
        }
    }

	/// <summary>
	/// Destroys every spawned ship on both sides and empties both lists.
	/// </summary>
	private void QuitBattle()
	{
		destroyAllObj();
	}

	#endregion

	#region Logic
	/// <summary>
	/// Spawns one attacker and one defender per prefab type at the born points. Each faces and
	/// targets slot i and starts hidden at small scale, and each adds a fixed 3500 to its side
	/// total. It needs at least ShipTypePrefabs.Length entries in AttackPos and DefendPos.
	/// </summary>
	private void createMainBoat()
	{
		// Init Attacker
		for (int i = 0; i < ShipTypePrefabs.Length; i++)
		{
			GameObject createdBoat = Instantiate(ShipTypePrefabs[i], AtkBornPos.position, AtkBornPos.rotation) as GameObject;
			createdBoat.transform.parent = s_battleObjectRoot.transform;
			createdBoat.transform.LookAt(AttackPos[i]);
			createdBoat.GetComponent<MoveComponent>().m_target = AttackPos[i];
			// size change
			createdBoat.GetComponent<ObjectZoom>().isVisible = false;
			createdBoat.GetComponent<ObjectZoom>().Parent = transform;
			createdBoat.transform.localScale = Vector3.one * createdBoat.GetComponent<ObjectZoom>().smallscale;
			Common.SetObjectVisible(createdBoat.transform, false);
			// Give ref
			createdBoat.GetComponent<ShootBase>().isAttacker = true;
			createdBoat.GetComponent<ShootBase>().shipCreator = this;
			createdBoat.GetComponent<CombatComponent>().shipCreator = this;
			createdBoat.GetComponent<CombatComponent>().m_boatType = BOTSTATE_ATTACKER;
			createdBoat.GetComponent<CombatComponent>().m_posIndex = i;
			AttackPosObj[i] = createdBoat.transform;
			AttackList.Add(createdBoat);
			m_totalAttackHp += 3500;


			createdBoat = Instantiate(ShipTypePrefabs[i], DefBornPos.position, DefBornPos.rotation) as GameObject;
			createdBoat.transform.parent = s_battleObjectRoot.transform;
			createdBoat.transform.LookAt(DefendPos[i]);
			createdBoat.GetComponent<MoveComponent>().m_target = DefendPos[i];
			// size change
			createdBoat.GetComponent<ObjectZoom>().isVisible = false;
			createdBoat.GetComponent<ObjectZoom>().Parent = transform;
			createdBoat.transform.localScale = Vector3.one * createdBoat.GetComponent<ObjectZoom>().smallscale;
			Common.SetObjectVisible(createdBoat.transform, false);
			// Give ref
			createdBoat.GetComponent<ShootBase>().isAttacker = false;
			createdBoat.GetComponent<ShootBase>().shipCreator = this;
			createdBoat.GetComponent<CombatComponent>().shipCreator = this;
			createdBoat.GetComponent<CombatComponent>().m_boatType = BOTSTATE_DEFENDER;
			createdBoat.GetComponent<CombatComponent>().m_posIndex = i;
			DefendPosObj[i] = createdBoat.transform;
			DefendList.Add(createdBoat);
			m_totalDefendHp += 3500;
		}
	}

	/// <summary>
	/// Returns the first empty slot, or -1 when every slot is full. While MainAttackCount is
	/// positive, the first ShipTypePrefabs.Length slots are skipped; with the 13 prefabs and a
	/// count of 13, the search starts at slot 13.
	/// </summary>
	private int getAvailableAtkPos()
	{
		int start = 0;
		if (MainAttackCount > 0)
		{
			start = ShipTypePrefabs.Length;
		}
		for (int i = start; i < AttackPos.Count; i++)
		{
			if (AttackPosObj[i] == null)
			{
				return i;
			}
		}
		return -1;
	}
	private int getAvailableDefPos()
	{
		int start = 0;
		if (MainDefendCount > 0)
		{
			start = ShipTypePrefabs.Length;
		}
		for (int i = start; i < DefendPos.Count; i++)
		{
			if (DefendPosObj[i] == null)
			{
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Once MainAttackCount has reached 0 and a low slot (below the prefab count) is empty, ships
	/// parked in higher slots are moved down into the empty low slots. Their slot arrays and
	/// m_posIndex are updated, and each ship is sent to the new position. The count is then
	/// decremented, so it goes to -1 and later calls return at once.
	/// </summary>
	private void UpdateAtkList()
	{
		if (MainAttackCount < 0)
		{
			return;
		}
		int available;
		GameObject boat;
		available = getAvailableAtkPos();

		if (MainAttackCount <= 0 && available < ShipTypePrefabs.Length && available >= 0)
		{
			for (int i = 0; i < AttackList.Count; i++)
			{
				boat = AttackList[i];
				if (boat.GetComponent<CombatComponent>().m_posIndex >= ShipTypePrefabs.Length)
				{
					AttackPosObj[available] = boat.transform;
					AttackPosObj[boat.GetComponent<CombatComponent>().m_posIndex] = null;
					boat.GetComponent<CombatComponent>().m_posIndex = available;
					boat.GetComponent<MoveComponent>().GoTarget(AttackPos[available]);
					available = getAvailableAtkPos();
					// Stops moving ships once the next empty slot is no longer a low slot.
					if (available >= ShipTypePrefabs.Length)
					{
						break;
					}
				}
			}
			MainAttackCount--;
		}
	}

	/// <summary>
	/// Defender mirror of UpdateAtkList. Here the free-slot search runs before the negative-count
	/// check.
	/// </summary>
	private void UpdateDefList()
	{
		GameObject boat;
		int available;
		available = getAvailableDefPos();

		if (MainDefendCount < 0)
		{
			return;
		}

		if (MainDefendCount <= 0 && available < ShipTypePrefabs.Length && available >= 0)
		{
			for (int i = 0; i < DefendList.Count; i++)
			{
				boat = DefendList[i];
				if (boat.GetComponent<CombatComponent>().m_posIndex >= ShipTypePrefabs.Length)
				{
					DefendPosObj[available] = boat.transform;
					DefendPosObj[boat.GetComponent<CombatComponent>().m_posIndex] = null;
					boat.GetComponent<CombatComponent>().m_posIndex = available;
					boat.GetComponent<MoveComponent>().GoTarget(DefendPos[available]);
					available = getAvailableDefPos();
					if (available >= ShipTypePrefabs.Length)
					{
						break;
					}
				}
			}
			MainDefendCount--;
		}
	}

	#endregion

	#region Unity Action

	/// <summary>
	/// Awake runs before Start, so the shared prefabs and the slot arrays sized to the position
	/// lists exist before any ship is created. Prefabs are loaded only when the static array is
	/// still null.
	/// </summary>
	private void Awake()
	{
		if (ShipTypePrefabs == null)
		{
			InitShipTypePrefabs();
		}
		AttackPosObj = new Transform[AttackPos.Count];
		DefendPosObj = new Transform[DefendPos.Count];
		MainAttackCount = 13;
		MainDefendCount = 13;
	}
	
	/// <summary>
	/// Fog and camera movement run every frame. HP UI updates are skipped while the camera is in
	/// Normal or moving to it. The end-of-battle check runs only in Near.
	/// </summary>
	private void Update()
	{
        UpdateSkillFog();
		toTarget();
		if (m_cameraState == CameraState.Normal || m_cameraState == CameraState.NearToNormal)
		{
			return;
		}
		UpdateTotalHp();
		UpdateAllHpBar();
		UpdateSelectHp();

		if (m_cameraState == CameraState.Near)
		{
			UpdateEndBattleCamera();
		}
		
	}

    /// <summary>
    /// Runs the fog in three phases by elapsed time: fade in, hold, fade out. It turns the fog off
    /// once the total time is passed. With the gas-bomb values (7 s total, 0.8 s in, 2.8 s out, so
    /// a 3.4 s hold), the end distance goes from 150 down to 7.25 over 0.8 s, holds until 4.2 s,
    /// and is back to 150 at 7 s.
    /// </summary>
    void UpdateSkillFog()
    {
        if (m_skillFogState == BattleConfig.SkillFogState.k_None)
        {
            return;
        }
        if (m_skillFogT > m_skillFogTCount)
        {
            DisableSkillFog();
            return;
        }
        else if (m_skillFogT <= m_skillFogInT)
        {
            //lerp in
            RenderSettings.fogEndDistance = m_skillFogLerp - (m_skillFogT / m_skillFogInT) * (m_skillFogLerp - m_skillFogEndDis);
            m_skillFogState = BattleConfig.SkillFogState.k_In;
        }
        else if (m_skillFogT <= m_skillFogInT + m_skillFogKeepT)
        {
            //keep
            if (m_skillFogState == BattleConfig.SkillFogState.k_Keep)
            {
                m_skillFogT += Time.deltaTime;
                return;
            }
            else
            {
                RenderSettings.fogEndDistance = m_skillFogEndDis;
                m_skillFogState = BattleConfig.SkillFogState.k_Keep;
            }

        }
        else
        {
            //lerp out
            RenderSettings.fogEndDistance = m_skillFogEndDis + (m_skillFogT - (m_skillFogInT + m_skillFogKeepT)) / m_skillFogOutT * (m_skillFogLerp - m_skillFogEndDis);
            m_skillFogState = BattleConfig.SkillFogState.k_Out;
        }
        m_skillFogT += Time.deltaTime;
    }
    /// <summary>
    /// Turns fog off, restores the stored start and lerp distances, and returns the state to none.
    /// startTransCamera also calls it when leaving battle.
    /// </summary>
    void DisableSkillFog()
    {
        RenderSettings.fog = false;
        RenderSettings.fogStartDistance = m_skillFogStartDis;
        RenderSettings.fogEndDistance = m_skillFogLerp;
        m_skillFogState = BattleConfig.SkillFogState.k_None;
    }

    /// <summary>
    /// Starts the fog from time 0. The hold time is whatever the fade-in and fade-out leave of the
    /// total, e.g. 7.4 − 0.8 − 3.2 = 3.4 s. Linear fog mode is forced so the distance fades apply.
    /// </summary>
    public void StartSkillFogIn(float fogstartdis, float fogenddis, float foglerp, Color color, float Tcount, float startT, float endT)
	{
        m_skillFogStartDis = fogstartdis;
        m_skillFogEndDis = fogenddis;
        m_skillFogTCount = Tcount;
        m_skillFogInT = startT;
        m_skillFogOutT = endT;
        m_skillFogLerp = foglerp;
        m_skillFogKeepT = m_skillFogTCount - m_skillFogInT - m_skillFogOutT;
        RenderSettings.fog = true;
        RenderSettings.fogMode = FogMode.Linear;
        RenderSettings.fogStartDistance = m_skillFogStartDis;
        RenderSettings.fogColor = color;
        m_skillFogT = 0;
        m_skillFogState = BattleConfig.SkillFogState.k_In;
	}

	/// <summary>
	/// Checked each frame in Near. When the battleID of the headquater's ForDemoFakeBase turns into
	/// "0", Lua is told to quit and the camera starts back. startTransCamera moves the state to
	/// NearToNormal, so this fires once.
	/// </summary>
	private void UpdateEndBattleCamera()
	{
		if (m_cameraState != CameraState.Near || camTrans.headquater == null)
		{
			return;
		}
		string back = camTrans.headquater.GetComponent<ForDemoFakeBase>().battleID.ToString();
		if (back == "0")
		{
			// Back from Lua
			LuaMessageMgr.SendMessage("QuitBattle", string.Empty);
			startTransCamera();
		}
	}

	#region Move
	/// <summary>
	/// Creates the three pose holders once, records the camera's current pose as the default, and
	/// puts the state in Normal.
	/// </summary>
	private void initCamera()
	{
		if (m_CameraFrom == null)
		{
			m_CameraFrom = new CameraPara();
		}
		if (m_CameraTo == null)
		{
			m_CameraTo = new CameraPara();
		}
		if (m_cameraDefault == null)
		{
			m_cameraDefault = new CameraPara();
		}
		m_cameraDefault.Set(
			NormalCamera.position,
			NormalCamera.rotation,
			NormalCamera.GetComponent<Camera>().fieldOfView
			);
		m_cameraState = CameraState.Normal;
	
	}

	public void ReadyToTransIn()
	{
		m_readyToTransIn = true;
	}

	/// <summary>
	/// Only Normal and Near start a move. Far reaches the error branch, and moving states return at
	/// once.
	/// </summary>
	public void startTransCamera()
	{
		if (m_cameraState > CameraState.Far)
		{
			return;
		}
		switch (m_cameraState)
		{
			case CameraState.Normal:
				// initCamera re-records the default pose and sets Normal just before the state
				// becomes NormalToNear.
				initCamera();
				m_cameraState = CameraState.NormalToNear;
				m_CameraFrom.Set(
					NormalCamera.position,
					NormalCamera.rotation,
					NormalCamera.GetComponent<Camera>().fieldOfView
					);
				m_CameraTo.Set(
					nearCamera.position, 
					nearCamera.rotation, 
					nearCamera.GetComponent<Camera>().fieldOfView
					);
				WorldMapMgr.getInstance().HideAllTroops();
				WorldMapMgr.getInstance().HideAllText();

				WorldMapMgr.getInstance().HideObjForBattle(true, transform.parent.gameObject);

				// The move from the map into battle goes from the current camera pose to
				// nearCamera's pose. The world map troops, text and other objects are hidden, and
				// swf2D.is3DTo2DEnable stays off until toTarget completes the move.
				camTrans.isTrans_ing = true;

                swf2D.is3DTo2DEnable = false;
				t = 0;

				camTrans.gameObject.GetComponent<CameraControlWorld>().OceanMapToBattle();
				break;

			case CameraState.Near:
				m_cameraState = CameraState.NearToNormal;
				m_CameraFrom.Set(
					NormalCamera.position,
					NormalCamera.rotation,
					NormalCamera.GetComponent<Camera>().fieldOfView
					);
				// The pose to return to is blended between camTrans's transFrom and transTo
				// cameras at m_normalT, so the map view resumes where camTrans was.
				m_CameraTo.Set(
					Vector3.Lerp(camTrans.GetCameraTrans(camTrans.transFrom).transform.position, camTrans.GetCameraTrans(camTrans.transTo).transform.position, camTrans.m_normalT),
					Quaternion.Lerp(camTrans.GetCameraTrans(camTrans.transFrom).transform.rotation, camTrans.GetCameraTrans(camTrans.transTo).transform.rotation, camTrans.m_normalT),
					Mathf.Lerp(camTrans.GetCameraTrans(camTrans.transFrom).GetComponent<Camera>().fieldOfView, camTrans.GetCameraTrans(camTrans.transTo).GetComponent<Camera>().fieldOfView, camTrans.m_normalT)
					);

				WorldMapMgr.getInstance().ShowAllTroops();
				WorldMapMgr.getInstance().ShowAllText();

				WorldMapMgr.getInstance().HideObjForBattle(false, transform.parent.gameObject);

				camTrans.isTrans_ing = true;
				t = 0;
				
				camTrans.gameObject.GetComponent<CameraControlWorld>().OceanBattleToMap();
                HideSurrender();
                DisableSkillFog();
				break;
			default:
				Debug.LogError("Wrong m_cameraState");
				break;
		}
	}

	#endregion

	#region Camera&UI
	/// <summary>
	/// HP percent is integer math: 350 of 1000 gives 35. The message carries percent, screen x,
	/// screen y and name, separated by HpSplit. Dead, city or player-owned selections hide the
	/// panel instead.
	/// </summary>
	private void UpdateSelectHp()
	{
		if (selectedShip != null)
		{
			CombatComponent c = selectedShip.GetComponent<CombatComponent>();
			if (!c.isAlive() || c.isCity() || c.m_isMine)
			{
				if (m_isBoatHPShow)
				{
					m_isBoatHPShow = false;
					LuaMessageMgr.SendMessage("HideSelectHP", string.Empty);
				}
				return;
			}
			int hp = c.m_hp;
			int maxhp = c.m_maxHp;
			Vector3 pos = Camera.main.WorldToScreenPoint(selectedShip.position);
			int x = GameUtils.TransTo2DFlashX((int)pos.x);
			int y = GameUtils.TransTo2DFlashY((int)pos.y);
			string name = c.m_name;
			if (!m_isBoatHPShow)
			{
				m_isBoatHPShow = true;
				LuaMessageMgr.SendMessage("ShowSelectHP", name);
			}
			LuaMessageMgr.SendMessage("UpdateSelectHP", ((hp * 100 / maxhp).ToString() + HpSplit + x + HpSplit + y + HpSplit + name));
		}
		else
		{

			if (m_isBoatHPShow)
			{
				LuaMessageMgr.SendMessage("HideSelectHP", string.Empty);
				m_isBoatHPShow = false;
			}
		}
	}

	/// <summary>
	/// Reports the first city ship found among defenders, with percent 0 when maxhp is 0. When no
	/// city exists, the panel is hidden if it was showing.
	/// </summary>
	private void UpdateCityHpShow()
	{
		// show hp;
		CombatComponent c;
		foreach (GameObject item in DefendList)
		{
			c = item.GetComponent<CombatComponent>();
			if (c.isCity())
			{
				if (!m_isCityHPShow)
				{
					m_isCityHPShow = true;
					LuaMessageMgr.SendMessage("ShowCityHP", string.Empty);
				}
				int hp = c.m_hp;
				int maxhp = c.m_maxHp;

				Vector3 pos = Camera.main.WorldToScreenPoint(item.transform.position);
				int x = GameUtils.TransTo2DFlashX((int)pos.x);
				int y = GameUtils.TransTo2DFlashY((int)pos.y);
				string name = c.m_name;
				int per = 0;
				if (maxhp != 0)
				{
					per = (hp * 100 / maxhp);
				}
				LuaMessageMgr.SendMessage("UpdateCityHP", per.ToString() + HpSplit + x + HpSplit + y + HpSplit + name);
				return;
			}
		}
		//not city
		if (m_isCityHPShow)
		{
			m_isCityHPShow = false;
			LuaMessageMgr.SendMessage("HideCityHP", string.Empty);
		}
		
	}

	/// <summary>
	/// Sends a position-and-name bar for every ship not owned by the player. The first field is "0"
	/// for defenders and "1" for attackers.
	/// </summary>
	private void UpdateAllBarShow()
	{
		CombatComponent c;
		foreach (GameObject boat in DefendList)
		{

			c = boat.GetComponent<CombatComponent>();
			if (c.m_isMine)
			{
				continue;
			}
			Vector3 pos = Camera.main.WorldToScreenPoint(boat.transform.position);
			int x = GameUtils.TransTo2DFlashX((int)pos.x);
			int y = GameUtils.TransTo2DFlashY((int)pos.y);
			string name = c.m_name;
			LuaMessageMgr.SendMessage("UpdateAllBar", "0" + HpSplit + x + HpSplit + y + HpSplit + name);
		}
		foreach (GameObject boat in AttackList)
		{
			c = boat.GetComponent<CombatComponent>();
			if (c.m_isMine)
			{
				continue;
			}
			Vector3 pos = Camera.main.WorldToScreenPoint(boat.transform.position);
			int x = GameUtils.TransTo2DFlashX((int)pos.x);
			int y = GameUtils.TransTo2DFlashY((int)pos.y);
			string name = c.m_name;
			LuaMessageMgr.SendMessage("UpdateAllBar", "1" + HpSplit + x + HpSplit + y + HpSplit + name);
		}
	}

	/// <summary>
	/// Without a main camera, nothing is sent. The player's ships get a percent bar through
	/// UpdateMyHPBar, and every other ship gets the side-flagged UpdateAllBar message ("0"
	/// defender, "1" attacker).
	/// </summary>
	private void UpdateMyHpShow()
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			return;
		}
			
		CombatComponent c;
		for (int i = 0; i < DefendList.Count; i++)
		{
			c = DefendList[i].GetComponent<CombatComponent>();
			if (c.m_isMine)
			{
				int hp = c.m_hp;
				int maxhp = c.m_maxHp;
				Vector3 pos = cam.WorldToScreenPoint(DefendList[i].transform.position);
				int x = GameUtils.TransTo2DFlashX((int)pos.x);
				int y = GameUtils.TransTo2DFlashY((int)pos.y);
				string name = c.m_name;
				int per = 0;
				if (maxhp != 0)
				{
					per = (hp * 100 / maxhp);
				}
				LuaMessageMgr.SendMessage("UpdateMyHPBar", per.ToString() + HpSplit + x + HpSplit + y + HpSplit + name);
			}
			else
			{
				Vector3 pos = cam.WorldToScreenPoint(DefendList[i].transform.position);
				int x = GameUtils.TransTo2DFlashX((int)pos.x);
				int y = GameUtils.TransTo2DFlashY((int)pos.y);
				string name = c.m_name;
				LuaMessageMgr.SendMessage("UpdateAllBar", "0" + HpSplit + x + HpSplit + y + HpSplit + name);
			}
		}
		for (int i = 0; i < AttackList.Count; i++)
		{
			c = AttackList[i].GetComponent<CombatComponent>();
			if (c.m_isMine)
			{
				int hp = c.m_hp;
				int maxhp = c.m_maxHp;
				Vector3 pos = cam.WorldToScreenPoint(AttackList[i].transform.position);
				int x = GameUtils.TransTo2DFlashX((int)pos.x);
				int y = GameUtils.TransTo2DFlashY((int)pos.y);
				string name = c.m_name;
				int per = 0;
				if (maxhp != 0)
				{
					per = (hp * 100 / maxhp);
				}
				LuaMessageMgr.SendMessage("UpdateMyHPBar", per.ToString() + HpSplit + x + HpSplit + y + HpSplit + name);
			}
			else
			{
				Vector3 pos = cam.WorldToScreenPoint(AttackList[i].transform.position);
				int x = GameUtils.TransTo2DFlashX((int)pos.x);
				int y = GameUtils.TransTo2DFlashY((int)pos.y);
				string name = c.m_name;
				LuaMessageMgr.SendMessage("UpdateAllBar", "1" + HpSplit + x + HpSplit + y + HpSplit + name);
			}
		}
	}

	/// <summary>
	/// The per-ship messages are sent between Start and End messages so the Lua side gets one batch
	/// per frame.
	/// </summary>
	private void UpdateAllHpBar()
	{
		LuaMessageMgr.SendMessage("StartUpdateAllHPBar", string.Empty);
		UpdateMyHpShow();
		LuaMessageMgr.SendMessage("EndUpdateAllHPBar", string.Empty);
	}

	/// <summary>
	/// Percent of current HP over the maxhp total recorded at creation, computed in float and
	/// truncated: 700 of 2000 gives 35. It is sent only when it changes, and nothing is sent while
	/// the total is 0.
	/// </summary>
	private void UpdateMyHp()
	{
		int curHp = 0;
		foreach (GameObject boat in AttackList)
		{
			if (boat.GetComponent<CombatComponent>().m_isMine)
			{
				curHp += boat.GetComponent<CombatComponent>().m_hp;
			}
		}
		foreach (GameObject boat in DefendList)
		{
			if (boat.GetComponent<CombatComponent>().m_isMine)
			{
				curHp += boat.GetComponent<CombatComponent>().m_hp;
			}
		}
		int per = 0;

		if (m_totalMyHp != 0)
		{
			per = (int)((float)curHp / (float)m_totalMyHp * 100);

			// update UI
			if (per != m_myHpPerOld)
			{
				m_myHpPerOld = per;
				LuaMessageMgr.SendMessage("UpdateMyHP", per.ToString());
			}
		}
	}

	/// <summary>
	/// Sums m_hp over every ship in both lists, dead ones included, and sends the percent, the
	/// attack total and the defend total separated by HpSplit.
	/// </summary>
	private void UpdateTotalHp()
	{
		int curAttackHp = 0;
		int curDefendHp = 0;
		int direction = 0;

		if (m_enterBattleInit)
		{
			direction = 1;
			m_enterBattleInit = false;
		}

		for (int i = 0; i < AttackList.Count; i++)
		{
			curAttackHp += AttackList[i].GetComponent<CombatComponent>().m_hp;
		}
		for (int i = 0; i < DefendList.Count; i++)
		{
			curDefendHp += DefendList[i].GetComponent<CombatComponent>().m_hp;
		}
		// The bar sends the defender share as a whole percent of all HP on the field. Example: 300
		// defend and 700 attack gives 30. With no HP on the field it is 0.
		int per = 0;
		if (curAttackHp + curDefendHp != 0)
		{
			per = (int)((float)curDefendHp / (float)(curAttackHp + curDefendHp) * 100);
		}
		LuaMessageMgr.SendMessage("UpdateNewHpBar", per.ToString() + HpSplit + curAttackHp + HpSplit + curDefendHp);
	}
	#endregion

	/// <summary>
	/// Retreat starts on every ship of the troop on both sides. The retreat music plays if any of
	/// those ships is the player's.
	/// </summary>
	public void StartRetreat(long troop_id, int tnow, int tcount)
	{
		Debug.Log("start retreat");
		bool isMyTroop = false;
		for (int i = 0; i < AttackList.Count; i++)
		{
			long t_id = AttackList[i].GetComponent<CombatComponent>().m_troopID;
			if (t_id == troop_id)
			{
				if (AttackList[i].GetComponent<CombatComponent>().m_isMine)
				{
					isMyTroop = true;
				}
				Debug.Log("retreat id:" + t_id);
				AttackList[i].GetComponent<MoveComponent>().InitRetreat(tnow, tcount, true);

			}
		}
		for (int i = 0; i < DefendList.Count; i++)
		{
			long t_id = DefendList[i].GetComponent<CombatComponent>().m_troopID;
			if (t_id == troop_id)
			{
				if (DefendList[i].GetComponent<CombatComponent>().m_isMine)
				{
					isMyTroop = true;
				}
				Debug.Log("retreat id:" + t_id);
				DefendList[i].GetComponent<MoveComponent>().InitRetreat(tnow, tcount, false);
			}
		}

		if (isMyTroop)
		{
			SoundManager.getInstance().MPlayBattleRetreatBGM();
		}
	}

	/// <summary>
	/// Every ship of the troop, on either side, starts reinforcement movement toward its own slot.
	/// </summary>
	public void StartReinforce(long troop_id, int tnow, int tcount)
	{
		Debug.Log("start reinforcement");
		for (int i = 0; i < AttackList.Count; i++)
		{
			long t_id = AttackList[i].GetComponent<CombatComponent>().m_troopID;
			if (t_id == troop_id)
			{
				Debug.Log("reinforcement id:" + t_id);
				AttackList[i].GetComponent<MoveComponent>().InitReinforcement(true, AttackList[i].GetComponent<CombatComponent>().m_posIndex, tnow, tcount);
			}
		}
		for (int i = 0; i < DefendList.Count; i++)
		{
			long t_id = DefendList[i].GetComponent<CombatComponent>().m_troopID;
			if (t_id == troop_id)
			{
				Debug.Log("reinforcement id:" + t_id);
				DefendList[i].GetComponent<MoveComponent>().InitReinforcement(false, DefendList[i].GetComponent<CombatComponent>().m_posIndex, tnow, tcount);
			}
		}
	}

	/// <summary>
	/// Passes the same start and end indexes to every ship of the troop, with a flag for its side.
	/// </summary>
	public void StartMoveToP2(long troop_id, int start_index, int end_index, int tnow, int tcount)
	{
		for (int i = 0; i < AttackList.Count; i++)
		{
			long t_id = AttackList[i].GetComponent<CombatComponent>().m_troopID;
			if (t_id == troop_id)
			{
				Debug.Log("movetop2 id:" + t_id);
				AttackList[i].GetComponent<MoveComponent>().InitMoveToP2(true, start_index, end_index, tnow, tcount);

			}
		}
		for (int i = 0; i < DefendList.Count; i++)
		{
			long t_id = DefendList[i].GetComponent<CombatComponent>().m_troopID;
			if (t_id == troop_id)
			{
				Debug.Log("movetop2 id:" + t_id);
				DefendList[i].GetComponent<MoveComponent>().InitMoveToP2(false, start_index, end_index, tnow, tcount);
			}
		}
	}

	/// <summary>
	/// With parent_soldiertype -1, every ship of the troop is marked dead. Otherwise only ships
	/// whose parent soldier type matches are marked. The hero head messages are sent for every ship
	/// of the troop, even ones the type filter leaves alive.
	/// </summary>
	public void SetBoatDead(long troop_id, int parent_soldiertype = -1)
	{
		CombatComponent c;
		for (int i = 0; i < AttackList.Count; i++)
		{
			long t_id = AttackList[i].GetComponent<CombatComponent>().m_troopID;
			if (t_id == troop_id)
			{
				if (AttackList[i].GetComponent<CombatComponent>().m_isMine)
				{
					HeroIconMgr.getInstance().SetHeroHeadState(ConstLoader.SA_HeroHeadAnimState["Self_Boat_Destroyed"]);
				}
				// An attacker loss shows as an enemy loss when the player fights on the defending
				// side, and the reverse below.
				if (myTroopSide == BOTSTATE_DEFENDER)
				{
					HeroIconMgr.getInstance().SetHeroHeadState(ConstLoader.SA_HeroHeadAnimState["Enemy_Boat_Destroyed"]);
				}
				c = AttackList[i].GetComponent<CombatComponent>();
				if (parent_soldiertype == -1)
				{
					c.setDead();
				}
				else
				{
					if (c.isTroopSoldierTypeParent(parent_soldiertype))
					{
						c.setDead();
					}
				}

			}
		}
		for (int i = 0; i < DefendList.Count; i++)
		{
			long t_id = DefendList[i].GetComponent<CombatComponent>().m_troopID;
			if (t_id == troop_id)
			{
				if (DefendList[i].GetComponent<CombatComponent>().m_isMine)
				{
					HeroIconMgr.getInstance().SetHeroHeadState(ConstLoader.SA_HeroHeadAnimState["Self_Boat_Destroyed"]);
				}
				if (myTroopSide == BOTSTATE_ATTACKER)
				{
					HeroIconMgr.getInstance().SetHeroHeadState(ConstLoader.SA_HeroHeadAnimState["Enemy_Boat_Destroyed"]);
				}
				c = DefendList[i].GetComponent<CombatComponent>();
				if (parent_soldiertype == -1)
				{
					c.setDead();
				}
				else
				{
					if (c.isTroopSoldierTypeParent(parent_soldiertype))
					{
						c.setDead();
					}
				}
			}
		}
	}

    #region Skill

    /// <summary>
    /// Skill counterpart of RefreshTroopDamage. The side searched is the one opposite the caster,
    /// as set by PrePareSkill, and damage merges into SkillTargetIndexs/SkillTargetDamages by slot.
    /// An unmatched troop logs an error with the parent type.
    /// </summary>
    public void RefreshSkillDamageByDiff(long troop_id, int soldiertype_parent, int damage)
    {
        if (damage <= 0)
        {
            return;
        }
        CombatComponent c;
        if (m_isCastSkillAttacker)
        {
            // attacker cast skill, defender got damage
            for (int i = 0; i < DefendList.Count; i++)
            {
                c = DefendList[i].GetComponent<CombatComponent>();
                if (c.m_troopID == troop_id)
                {
                    if (c.m_boatType == BOTSTATE_DEF_REINFORCE || c.isTroopSoldierTypeParent(soldiertype_parent))
                    {
                        int pos = c.m_posIndex;
                        int index = SkillTargetIndexs.IndexOf(pos);
                        if (index < 0)
                        {
                            SkillTargetIndexs.Add(pos);
                            SkillTargetDamages.Add(damage);
                        }
                        else
                        {
                            SkillTargetDamages[index] = SkillTargetDamages[index] + damage;
                        }
                        
                        return;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < AttackList.Count; i++)
            {
                c = AttackList[i].GetComponent<CombatComponent>();
                if (c.m_troopID == troop_id)
                {
                    if (c.m_boatType == BOTSTATE_ATK_REINFORCE || c.isTroopSoldierTypeParent(soldiertype_parent))
                    {
                        int pos = c.m_posIndex;
                        int index = SkillTargetIndexs.IndexOf(pos);
                        if (index < 0)
                        {
                            SkillTargetIndexs.Add(pos);
                            SkillTargetDamages.Add(damage);
                        }
                        else
                        {
                            SkillTargetDamages[index] = SkillTargetDamages[index] + damage;
                        }
                        
                        return;
                    }
                }
            }
        }
        Debug.LogError("Mistake UpdateSkill");
        Debug.LogError(soldiertype_parent);
    }

    /// <summary>
    /// Main ships only, matched by troop id and exact soldier type, on the side opposite the
    /// caster.
    /// </summary>
    public void RefreshSkillDamageByID(long troop_id, int soldier_type, int damage)
    {
        if (damage <= 0)
        {
            return;
        }
        CombatComponent c;
        if (m_isCastSkillAttacker)
        {
            // attacker cast skill, defender got damage
            for (int i = 0; i < DefendList.Count; i++)
            {
                c = DefendList[i].GetComponent<CombatComponent>();
                if (c.m_boatType != BOTSTATE_DEFENDER)
                {
                    continue;
                }
                if (c.m_troopID == troop_id && c.isTroopSoldierType(soldier_type))
                {
                    int pos = c.m_posIndex;
                    int index = SkillTargetIndexs.IndexOf(pos);
                    if (index < 0)
                    {
                        SkillTargetIndexs.Add(pos);
                        SkillTargetDamages.Add(damage);
                    }
                    else
                    {
                        SkillTargetDamages[index] = SkillTargetDamages[index] + damage;
                    }
                    
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < AttackList.Count; i++)
            {
                c = AttackList[i].GetComponent<CombatComponent>();
                if (c.m_boatType != BOTSTATE_ATTACKER)
                {
                    continue;
                }
                if (c.m_troopID == troop_id && c.isTroopSoldierType(soldier_type))
                {
                    int pos = c.m_posIndex;
                    int index = SkillTargetIndexs.IndexOf(pos);
                    if (index < 0)
                    {
                        SkillTargetIndexs.Add(pos);
                        SkillTargetDamages.Add(damage);
                    }
                    else
                    {
                        SkillTargetDamages[index] = SkillTargetDamages[index] + damage;
                    }
                    
                    return;
                }
            }
        }
        Debug.LogError("Mistake UpdateSkill");
    }

    /// <summary>
    /// Reinforcements only, matched by troop id alone, on the side opposite the caster.
    /// </summary>
    public void RefreshSkillDamageReinforceByID(long troop_id, int damage)
    {
        if (damage <= 0)
        {
            return;
        }
        CombatComponent c;
        if (m_isCastSkillAttacker)
        {
            // attacker cast skill, defender got damage

            for (int i = 0; i < DefendList.Count; i++)
            {
                c = DefendList[i].GetComponent<CombatComponent>();
                if (c.m_boatType != BOTSTATE_DEF_REINFORCE)
                {
                    continue;
                }
                if (c.m_troopID == troop_id)
                {
                    int pos = c.m_posIndex;
                    int index = SkillTargetIndexs.IndexOf(pos);
                    if (index < 0)
                    {
                        SkillTargetIndexs.Add(pos);
                        SkillTargetDamages.Add(damage);
                    }
                    else
                    {
                        SkillTargetDamages[index] = SkillTargetDamages[index] + damage;
                    }
                    
                    return;
                }
            }
        }
        else
        {

            for (int i = 0; i < AttackList.Count; i++)
            {
                c = AttackList[i].GetComponent<CombatComponent>();
                if (c.m_boatType != BOTSTATE_ATK_REINFORCE)
                {
                    continue;
                }
                if (c.m_troopID == troop_id)
                {
                    int pos = c.m_posIndex;
                    int index = SkillTargetIndexs.IndexOf(pos);
                    if (index < 0)
                    {
                        SkillTargetIndexs.Add(pos);
                        SkillTargetDamages.Add(damage);
                    }
                    else
                    {
                        SkillTargetDamages[index] = SkillTargetDamages[index] + damage;
                    }
                    
                    return;
                }
            }
        }
        Debug.LogError("Mistake UpdateSkill Reinforce");
    }

    /// <summary>
    /// Maps an id to a slot through TroopDict, merges the damage, and logs every skill entry
    /// gathered so far.
    /// </summary>
    public void RefreshSkillDamage(int id, int damage)
    {
        if (damage <= 0)
        {
            return;
        }
        int pos = BattleConfig.TroopDict[id];
        int index = SkillTargetIndexs.IndexOf(pos);
        if (index < 0)
        {
            SkillTargetIndexs.Add(pos);
            SkillTargetDamages.Add(damage);
        }
        else
        {
            SkillTargetDamages[index] = SkillTargetDamages[index] + damage;
        }
		
		for(int i=0;i<SkillTargetIndexs.Count;i++)
		{
			Debug.Log("skill index:" + SkillTargetIndexs[i]);
			Debug.Log("skill damages:" + SkillTargetDamages[i]);
		}
    }

    /// <summary>
    /// Same merge as RefreshSkillDamage but with the slot given directly.
    /// </summary>
    public void RefreshSkillDamageByPos(int pos, int damage)
    {
        if (damage <= 0)
        {
            return;
        }
        int index = SkillTargetIndexs.IndexOf(pos);
        if (index < 0)
        {
            SkillTargetIndexs.Add(pos);
            SkillTargetDamages.Add(damage);
        }
        else
        {
            SkillTargetDamages[index] = SkillTargetDamages[index] + damage;
        }
		
		for(int i=0;i<SkillTargetIndexs.Count;i++)
		{
			Debug.Log("skill index:" + SkillTargetIndexs[i]);
			Debug.Log("skill damages:" + SkillTargetDamages[i]);
		}
    }

    /// <summary>
    /// Call before a skill's damage is reported. It sets which side cast the skill and clears the
    /// skill target lists.
    /// </summary>
    public void PrePareSkill(int side)
    {
        if (side == BOTSTATE_ATTACKER)
        {
            m_isCastSkillAttacker = true;
        }
        else
        {
            m_isCastSkillAttacker = false;
        }
        SkillTargetIndexs.Clear();
        SkillTargetDamages.Clear();
    }

    /// <summary>
    /// time is in milliseconds (2500 gives 2.5 s). The shield effect goes to CastSkillShield. Every
    /// ship of the troop plays particle prefab 0. Defenders are scanned after attackers, so the
    /// last matching ship, preferring a defender, sets SkillPos and the side for the group effect
    /// built from prefab 1. The "Self_Cast_Skill" head state is set at most once.
    /// </summary>
    public void CastSkill(long troopid, int skillid, int time)
    {
        if (skillid == ConstLoader.SA_SkillEffect["EFFECT_SHIELD_ON"])
        {
            CastSkillShield(troopid, time);
            return;
        }
        bool isAttacker = false;
        bool isMainTroop = false;
        float skillt = ((float)time) / 1000;
        GameObject destroySkillShowObj = GameObject.Instantiate(Resources.Load("_GameObject/Battle&Worldmap/SkillShowObj")) as GameObject;
		if(skillid == ConstLoader.SA_SkillEffect["EFFECT_DEFENCE_UP_HERO"])
		{
			// The hero defence-up effect reuses the plain defence-up particles with a fixed
			// duration of 3 s, ignoring time.
			skillid = ConstLoader.SA_SkillEffect["EFFECT_DEFENCE_UP"];
			skillt = 3;
		}
        for (int i = 0; i < AttackList.Count; i++)
        {
            if (AttackList[i].GetComponent<CombatComponent>().m_troopID == troopid)
            {
                AttackList[i].GetComponent<SkillComponent>().InitSkill(0, skillt, skillconfig.getSkillParticlePrefab(skillid, 0), this);

                isAttacker = true;
                SkillPos = AttackList[i].GetComponent<CombatComponent>().m_posIndex;
                if (AttackList[i].GetComponent<CombatComponent>().m_isMine && !isMainTroop)
                {
                    isMainTroop = true;
                    HeroIconMgr.getInstance().SetHeroHeadState(ConstLoader.SA_HeroHeadAnimState["Self_Cast_Skill"]);
                }
            }
        }
        for (int i = 0; i < DefendList.Count; i++)
        {
            if (DefendList[i].GetComponent<CombatComponent>().m_troopID == troopid)
            {
                DefendList[i].GetComponent<SkillComponent>().InitSkill(0, skillt, skillconfig.getSkillParticlePrefab(skillid, 0), this);
                isAttacker = false;
                SkillPos = DefendList[i].GetComponent<CombatComponent>().m_posIndex;
                if (DefendList[i].GetComponent<CombatComponent>().m_isMine && !isMainTroop)
                {
                    isMainTroop = true;
                    HeroIconMgr.getInstance().SetHeroHeadState(ConstLoader.SA_HeroHeadAnimState["Self_Cast_Skill"]);
                }
            }
        }
        
        destroySkillShowObj.GetComponent<SkillComponent>().InitSkillGroup(1, skillt, skillconfig.getSkillParticlePrefab(skillid, 1), this, isAttacker, SkillPos);

    }

    /// <summary>
    /// Starts a shield lasting time/1000 seconds on every ship of the troop on both sides.
    /// </summary>
    public void CastSkillShield(long troopid, int time)
    {
        // only for hero troop

        bool isAttacker = false;
        float skillt = ((float)time) / 1000;

        for (int i = 0; i < AttackList.Count; i++)
        {
            if (AttackList[i].GetComponent<CombatComponent>().m_troopID == troopid)
            {
                AttackList[i].GetComponent<SkillComponent>().StartNewShield1(skillt);
            }
        }
        for (int i = 0; i < DefendList.Count; i++)
        {
            if (DefendList[i].GetComponent<CombatComponent>().m_troopID == troopid)
            {
                DefendList[i].GetComponent<SkillComponent>().StartNewShield1(skillt);
            }
        }
    }

	/// <summary>
	/// heroid / 1000 gives the parent id (12034 → 12). The first ship of the troop, attackers
	/// first, shows the line. For a main ship, CheckMainShowDialog may show it on another main ship
	/// of that side instead.
	/// </summary>
	public void CreateDialog(long troopid, int heroid, int contentid)
	{
		int heroparent = heroid / 1000;
		for (int i = 0; i < AttackList.Count; i++)
		{
			if (AttackList[i].GetComponent<CombatComponent>().m_troopID == troopid)
			{
				if (AttackList[i].GetComponent<CombatComponent>().isMain())
				{
					if (!CheckMainShowDialog(1, heroparent, contentid))
					{
						AttackList[i].GetComponent<DialogComponent>().ShowDialog(heroparent, contentid);
					}

				}
				else
				{
					AttackList[i].GetComponent<DialogComponent>().ShowDialog(heroparent, contentid);
				}
				return;
			}
		}
		for (int i = 0; i < DefendList.Count; i++)
		{
			if (DefendList[i].GetComponent<CombatComponent>().m_troopID == troopid)
			{
				if (DefendList[i].GetComponent<CombatComponent>().isMain())
				{
					if (!CheckMainShowDialog(0, heroparent, contentid))
					{
						DefendList[i].GetComponent<DialogComponent>().ShowDialog(heroparent, contentid);
					}

				}
				else
				{
					DefendList[i].GetComponent<DialogComponent>().ShowDialog(heroparent, contentid);
				}
				return;
			}
		}

	}
	/// <summary>
	/// Shows the dialog on the first main, non-city ship of the given side whose IsShowDialog is
	/// true, and returns true. It returns false when no ship qualifies.
	/// </summary>
	public bool CheckMainShowDialog(int isattacker, int heroparent, int contentid)
	{
		if (isattacker == 1)
		{
			for (int i = 0; i < AttackList.Count; i++)
			{
				if (AttackList[i].GetComponent<CombatComponent>().isMain())
				{
					if(!AttackList[i].GetComponent<CombatComponent>().isCity())
					{
						if (AttackList[i].GetComponent<DialogComponent>().IsShowDialog())
						{
							AttackList[i].GetComponent<DialogComponent>().ShowDialog(heroparent, contentid);
							return true;
						}
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < DefendList.Count; i++)
			{
				if (DefendList[i].GetComponent<CombatComponent>().isMain())
				{
					if(!DefendList[i].GetComponent<CombatComponent>().isCity())
					{
						if (DefendList[i].GetComponent<DialogComponent>().IsShowDialog())
						{
							DefendList[i].GetComponent<DialogComponent>().ShowDialog(heroparent, contentid);
							return true;
						}
					}
				}
			}
		}
		return false;
	}

    /// <summary>
    /// Only the four listed damage effects go on. The gas bomb gets its own fog timing and colour,
    /// and the other three share one. SkillPos comes from the first matching attacker and is
    /// overridden by a matching defender. The caster side's SkillShootMissiles then fires at all
    /// enemies or one target, and when it finds no target, ProceeSkillDamageLeft handles the
    /// reported damage.
    /// </summary>
    public void CastSkill(long troopid, int effect, int range, bool isactive)
    {
        if ((effect != ConstLoader.SA_SkillEffect["EFFECT_DAMAGE_GASBOMB"])
            && (effect != ConstLoader.SA_SkillEffect["EFFECT_DAMAGE_3MISSILE"])
            && (effect != ConstLoader.SA_SkillEffect["EFFECT_DAMAGE_3BOMB"])
            && (effect != ConstLoader.SA_SkillEffect["EFFECT_DAMAGE_THUNDER"]))
        {
            //1.sparkbomb 3*3missile 3bomb thunderbong
            return;
        }
        if (effect == ConstLoader.SA_SkillEffect["EFFECT_DAMAGE_GASBOMB"])
        {
            StartSkillFogIn(-3.0f, 7.25f, 150.0f, new Color(0.0f, 0.098f, 0.1098f), 7f, 0.8f, 2.8f);
        }
        else
        {
            StartSkillFogIn(-3.0f, 8.0f, 150.0f, new Color(0.0471f, 0.1098f, 0.1608f), 7.4f, 0.8f, 3.2f);
        }
        bool isAttacker = false;
        // SkillPos starts at 0 so a troop found on neither side leaves slot 0.
        SkillPos = 0;
        for (int i = 0; i < AttackList.Count; i++)
        {
            if (AttackList[i].GetComponent<CombatComponent>().m_troopID == troopid)
            {
                isAttacker = true;
                SkillPos = AttackList[i].GetComponent<CombatComponent>().m_posIndex;
                if (AttackList[i].GetComponent<CombatComponent>().m_isMine)
                {
                    HeroIconMgr.getInstance().SetHeroHeadState(ConstLoader.SA_HeroHeadAnimState["Self_Cast_Skill"]);
                }
                break;
            }
        }
        for (int i = 0; i < DefendList.Count; i++)
        {
            if (DefendList[i].GetComponent<CombatComponent>().m_troopID == troopid)
            {
                isAttacker = false;
                SkillPos = DefendList[i].GetComponent<CombatComponent>().m_posIndex;
                if (DefendList[i].GetComponent<CombatComponent>().m_isMine)
                {
                    HeroIconMgr.getInstance().SetHeroHeadState(ConstLoader.SA_HeroHeadAnimState["Self_Cast_Skill"]);
                }
                break;
            }
        }
        if (isAttacker)
        {
			for(int i=0;i<DefendList.Count;i++)
			{
				if(DefendList[i].GetComponent<CombatComponent>().m_isMine)
				{
					break;
				}
			}
        }
        else
        {
			for(int i=0;i<AttackList.Count;i++)
			{
				if(AttackList[i].GetComponent<CombatComponent>().m_isMine)
				{
					break;
				}
			}
        }

        bool havetarget = false;
        if (isAttacker)
        {
            if (range == ConstLoader.SA_BattleRange["RANGE_ENEMY_ALL"])
            {
                havetarget = m_atkSkill.StartAllTargetSonSkill(troopid, SkillPos, effect);
            }
            else
            {
                havetarget = m_atkSkill.StartTargetSonSkill(troopid, SkillPos, effect);
            }
            if (!havetarget)
            {
                m_atkSkill.ProceeSkillDamageLeft();
            }
        }
        else
        {
            if (range == ConstLoader.SA_BattleRange["RANGE_ENEMY_ALL"])
            {
                havetarget = m_defSkill.StartAllTargetSonSkill(troopid, SkillPos, effect);
            }
            else
            {
                havetarget = m_defSkill.StartTargetSonSkill(troopid, SkillPos, effect);
            }
            if (!havetarget)
            {
                m_defSkill.ProceeSkillDamageLeft();
            }
        }
    }
    #endregion

    /// <summary>
    /// Destroys and forgets every ship on both sides.
    /// </summary>
    private void destroyAllObj()
	{
		destroyAllAtkObj();
		destroyAllDefObj();
	}

	public void destroyAllAtkObj()
	{
		foreach (GameObject a in AttackList)
		{
			Destroy(a);
		}
		AttackList.Clear();
	}
	public void destroyAllDefObj()
	{
		foreach(GameObject a in DefendList)
		{
			Destroy(a);
		}
		DefendList.Clear();
	}

	/// <summary>
	/// Runs only while a transition state is active. t grows by deltaT each frame, so the move is
	/// timed in frames, not seconds. After about a fifth of the frames the zoom event fires once.
	/// At t ≥ 1 the camera snaps to the target pose and the state is finalised. Before that, pose
	/// and field of view are interpolated by t.
	/// </summary>
	private void toTarget()
	{
		if (m_cameraState <= CameraState.Far)
		{
			return;
		}

		t += deltaT;
		if (t >= 0.2)
		{
			zoomSon();
		}
		if (t >= 1.0f)
		{
			NormalCamera.rotation = m_CameraTo.rot;
			NormalCamera.position = m_CameraTo.pos;
			NormalCamera.GetComponent<Camera>().fieldOfView = m_CameraTo.fov;
			t = 0;
			camTrans.isTrans_ing = false;

			switch (m_cameraState)
			{
				// Arriving in battle turns on skill updates, switches camTrans to type 0,
				// re-enables 3D-to-2D, plays battle music and advances the first tutorial step.
				case CameraState.NormalToNear:
					m_cameraState = CameraState.Near;
					m_atkSkill.SetNeedUpdate(true);
					m_defSkill.SetNeedUpdate(true);
					camTrans.m_TypeNow = 0;
                    swf2D.is3DTo2DEnable = true;

					SoundManager.PlayBattleBGM();
                    if (TutorialMgr.getInstance().isInTutorialMapBattle() && TutorialMgr.getInstance().m_tutorialMap.GetBattleIndex() == 1)
                    {
                        LuaMessageMgr.SendMessage("SetCSNextStep", string.Empty);
                    }
					break;
				// Arriving back on the map destroys all ships, carries out a despawn deferred by
				// SetNeedDestroy and advances the tutorial map state.
				case CameraState.NearToNormal:
					m_cameraState = CameraState.Normal;
					m_atkSkill.SetNeedUpdate(false);
					m_defSkill.SetNeedUpdate(false);
					camTrans.m_TypeNow = 2;

					SoundManager.StopBattleBGM();
					camTrans.m_t = camTrans.m_normalT;
					destroyAllObj();
                    if (isNeedDespawn)
                    {
                        isNeedDespawn = false;
						WorldMapMgr.getInstance().DestroyPoint(transform.parent.gameObject);
					}
                    if (TutorialMgr.getInstance().isInTutorialMapBattle())
                    {
                        LuaMessageMgr.SendMessage("SetCSNextStep", string.Empty);
                        if (TutorialMgr.getInstance().m_tutorialMap.GetBattleIndex() == 0)
                        {
                            TutorialMgr.getInstance().m_tutorialMap.SetMonsterDead();
                        }
                        else if (TutorialMgr.getInstance().m_tutorialMap.GetBattleIndex() == 2)
                        {
                            TutorialMgr.getInstance().m_tutorialMap.SetEliteDead();
                        }
                    }
					break;
				default:
					Debug.LogError("Wrong m_cameraState");
					break;
			}
            // Cleared so the next transition can fire its zoom event again.
            haszoomSon = false;
			return;
		}

		Quaternion newRot = Quaternion.Lerp(m_CameraFrom.rot, m_CameraTo.rot, t);
		Vector3 newPos = Vector3.Lerp(m_CameraFrom.pos, m_CameraTo.pos, t);
		float newFov = (m_CameraTo.fov - m_CameraFrom.fov) * t;

		NormalCamera.rotation = newRot;
		NormalCamera.position = newPos;
		NormalCamera.GetComponent<Camera>().fieldOfView = m_CameraFrom.fov + newFov;
	}
	/// <summary>
	/// Entering battle sends zoom_out to the subscribers and leaving sends zoom_in. After the first
	/// call, later calls in the same transition return early.
	/// </summary>
	private void zoomSon()
	{
        if (haszoomSon)
        {
            return;
        }
		switch (m_cameraState)
		{
			case CameraState.NormalToNear:
				transObjects(zoomdir.zoom_out, zoomstate.start, t, deltaT);
				break;
			case CameraState.NearToNormal:
				transObjects(zoomdir.zoom_in, zoomstate.start, t, deltaT);
				break;
			default:
				Debug.LogError("Wrong m_cameraState");
				break;
		}

        haszoomSon = true;
	}
	/// <summary>
	/// True while the camera is in any transition state, i.e. any state ordered after Far.
	/// </summary>
	public bool isZoom()
	{
		return m_cameraState > CameraState.Far;
	}
	#endregion

	#region Pool Management
	/// <summary>
	/// Reset for reuse from a pool. It mirrors Start but leaves m_myHpPerOld, m_enterBattleInit and
	/// skillconfig alone and does not recreate the root. It allocates slot arrays only if missing.
	/// A BaseAnimalControl found in the children has its base animator reset to state 0.
	/// </summary>
	public void OnSpawn()
	{
		if (NormalCamera == null)
		{
			NormalCamera = WorldMapConfig.mainCamera;
		}

		if (AttackPosObj == null)
		{
			AttackPosObj = new Transform[AttackPos.Count];
		}
		if (DefendPosObj == null)
		{
			DefendPosObj = new Transform[DefendPos.Count];
		}

		m_totalMyHp = 0;
		m_totalAttackHp = 0;
		m_totalDefendHp = 0;
		m_attackHPPerOld = 0;
		m_defendHpPerOld = 0;

		t = 0;

		m_isBoatHPShow = false;
		m_isCityHPShow = false;

		deltaT = 1.0f / (float)changeFrame;

		initCamera();

		Common.SetObjectVisible(allPoints, false);
		isAllPointsVisible = false;

		m_readyToTransIn = false;
		isNeedDespawn = false;
		base_anim_control = null;

		if (gameObject.GetComponentInChildren<BaseAnimalControl>())
		{
			base_anim_control = gameObject.GetComponentInChildren<BaseAnimalControl>().base_control;
		
			base_anim_control.SetInteger("base_state", 0);
		}
			
	}

	/// <summary>
	/// Destroys all spawned ships, hides the marker points, and clears WorldMapMgr's headquater
	/// only if it points at this creator.
	/// </summary>
	public void OnDespawn()
	{
		foreach (GameObject obj in AttackList)
		{
			Object.Destroy(obj);
		}
		AttackList.Clear();
		foreach (GameObject obj in DefendList)
		{
			Object.Destroy(obj);
		}
		DefendList.Clear();

		Common.SetObjectVisible(allPoints, false);

		if (WorldMapMgr.getInstance().headquater == this)
		{
			WorldMapMgr.getInstance().headquater = null;
		}
	}

	/// <summary>
	/// Same cleanup when the component is destroyed, apart from hiding the points.
	/// </summary>
	public void OnDestroy()
	{
		foreach (GameObject obj in AttackList)
		{
			Object.Destroy(obj);
		}
		AttackList.Clear();
		foreach (GameObject obj in DefendList)
		{
			Object.Destroy(obj);
		}
		DefendList.Clear();

		if (WorldMapMgr.getInstance().headquater == this)
		{
			WorldMapMgr.getInstance().headquater = null;
		}
	}

    /// <summary>
    /// In Normal, the point is destroyed right away. During or after a battle view, the request
    /// waits until toTarget brings the camera back to Normal.
    /// </summary>
    public void SetNeedDestroy()
    {
        if (m_cameraState == CameraState.Normal)
        {
            WorldMapMgr.getInstance().DestroyPoint(transform.parent.gameObject);
        }
        else
        {
            isNeedDespawn = true;
        }
    }
	#endregion

    /// <summary>
    /// Thirteen prefabs: entries 0–11 repeat hovercraft, destroyer, gunboat, submarine across tiers
    /// T1–T3, and entry 12 is the city boat. So shipType % 4 gives the same slot offset for the
    /// same family in every tier, e.g. destroyer_T2 at 5 gives offset 1.
    /// </summary>
    public static void InitShipTypePrefabs()
    {
        ShipTypePrefabs = new GameObject[13];
        ShipTypePrefabs[0] = TerrainManager.getInstance().GetMapBattlePrefabByName("hovercraft_T1");
        ShipTypePrefabs[1] = TerrainManager.getInstance().GetMapBattlePrefabByName("destroyer_T1");
        ShipTypePrefabs[2] = TerrainManager.getInstance().GetMapBattlePrefabByName("gunboat_T1");
        ShipTypePrefabs[3] = TerrainManager.getInstance().GetMapBattlePrefabByName("submarine_T1");
        ShipTypePrefabs[4] = TerrainManager.getInstance().GetMapBattlePrefabByName("hovercraft_T2");
        ShipTypePrefabs[5] = TerrainManager.getInstance().GetMapBattlePrefabByName("destroyer_T2");
        ShipTypePrefabs[6] = TerrainManager.getInstance().GetMapBattlePrefabByName("gunboat_T2");
        ShipTypePrefabs[7] = TerrainManager.getInstance().GetMapBattlePrefabByName("submarine_T2");
        ShipTypePrefabs[8] = TerrainManager.getInstance().GetMapBattlePrefabByName("hovercraft_T3");
        ShipTypePrefabs[9] = TerrainManager.getInstance().GetMapBattlePrefabByName("destroyer_T3");
        ShipTypePrefabs[10] = TerrainManager.getInstance().GetMapBattlePrefabByName("gunboat_T3");
        ShipTypePrefabs[11] = TerrainManager.getInstance().GetMapBattlePrefabByName("submarine_T3");
        ShipTypePrefabs[12] = TerrainManager.getInstance().GetMapBattlePrefabByName("cityboat");
    }

    /// <summary>
    /// Creates at most one surrender object, and only when a prefab is set and a "SurrenderPoint"
    /// exists under the first child of "Mesh". It copies this object's scale, parents the new
    /// object to that point and plays its intro clip.
    /// </summary>
    public void ShowSurrender()
    {
        if (m_surrenderPrefab == null)
        {
            return;
        }
        if (m_surrenderObj != null)
        {
            return;
        }
        Transform parent_trans = transform.FindChild("Mesh").GetChild(0).FindChild("SurrenderPoint");
        if (parent_trans == null)
        {
            return;
        }
        m_surrenderObj = GameObject.Instantiate(m_surrenderPrefab, parent_trans.position, parent_trans.rotation) as GameObject;
        m_surrenderObj.transform.localScale = transform.localScale;
        m_surrenderObj.transform.parent = parent_trans;
        m_surrenderObj.GetComponent<Animator>().Play("neiku2_in");
    }

    /// <summary>
    /// Unity's equality treats a destroyed object as null, so ShowSurrender can create a new one
    /// after the destroy completes.
    /// </summary>
    public void HideSurrender()
    {
        if (m_surrenderObj == null)
        {
            return;
        }
        Destroy(m_surrenderObj);
    }

	/// <summary>
	/// Enabled in Start only during a tutorial map battle.
	/// </summary>
	public Animator m_FTEBattleCamera;
}
