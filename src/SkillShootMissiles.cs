using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skill launcher of one battle side, driven by BattleObjCreator: starts a skill of a troop against the
/// creator's skill targets, applies the damage that nothing launched, and runs only while in battle.
/// Gas bomb and thunder go through SkillShootAllTargetSon; three missiles fly from a SkillMissilePre (each
/// missile carries a third of the damage); of the three bombs (SkillShells) the first explodes on every target.
/// </summary>
public class SkillShootMissiles : MonoBehaviour
{
	public BattleObjCreator m_shipCreator;
	public bool isAttacker;
	public Transform m_thunderPoint;
	public float m_shellSpeed = 2f;
	public float m_shellVSpeed = 1f;
	public float m_shellScaleMax = 50f;
	public float m_shellXoff = 0.2f;

	SkillShootAllTargetSon m_son;
	bool m_needUpdate;

	void Awake()
	{
		m_son = new SkillShootAllTargetSon();
		m_son.Init(m_shipCreator, isAttacker, transform);
	}

	public bool StartAllTargetSonSkill(long troopid, int casterSlot, int effect)
	{
		return StartSkill(troopid, casterSlot, effect);
	}

	public bool StartTargetSonSkill(long troopid, int casterSlot, int effect)
	{
		return StartSkill(troopid, casterSlot, effect);
	}

	bool StartSkill(long troopid, int casterSlot, int effect)
	{
		List<Transform> targets = new List<Transform>();
		List<int> damages = new List<int>();
		for (int i = 0; i < m_shipCreator.SkillTargetIndexs.Count; i++)
		{
			GameObject boat = GetBoat(m_shipCreator.SkillTargetIndexs[i], !isAttacker);
			if (boat != null)
			{
				targets.Add(boat.transform);
				damages.Add(m_shipCreator.SkillTargetDamages[i]);
			}
		}
		if (!m_needUpdate || targets.Count == 0)
			return false;
		GameObject caster = GetBoat(casterSlot, isAttacker);
		Transform start = caster != null ? caster.transform : transform;
		if (effect == ConstLoader.SA_SkillEffect["EFFECT_DAMAGE_3MISSILE"])
		{
			SkillMissilePre pre = PoolManager.Spawn("SkillMissilePre").GetComponent<SkillMissilePre>();
			pre.Init(start, m_shipCreator, isAttacker);
			for (int i = 0; i < targets.Count; i++)
			{
				pre.m_target.Add(targets[i]);
				pre.m_damage.Add(damages[i] / 3);
				if (damages[i] % 3 > 0)
					targets[i].GetComponent<CombatComponent>().addHp(-(damages[i] % 3), true);
			}
		}
		else if (effect == ConstLoader.SA_SkillEffect["EFFECT_DAMAGE_3BOMB"])
		{
			for (int k = 0; k < 3; k++)
			{
				SkillShells shell = PoolManager.Spawn("SkillShells").GetComponent<SkillShells>();
				shell.m_targets = k == 0 ? targets : new List<Transform>();
				shell.m_damages = damages;
				shell.Init(start.position, targets[0], m_shellSpeed, 0, m_shellVSpeed, m_shellScaleMax, (k - 1) * m_shellXoff, k == 0, isAttacker);
			}
		}
		else
		{
			m_son.CheckHideSkillObj();
			m_son.OnDespawn();
			m_son.InitShoot(troopid, casterSlot, effect, m_thunderPoint);
		}
		return true;
	}

	/// <summary>
	/// Each skill target still afloat takes its damage at once.
	/// </summary>
	public void ProceeSkillDamageLeft()
	{
		for (int i = 0; i < m_shipCreator.SkillTargetIndexs.Count; i++)
		{
			GameObject boat = GetBoat(m_shipCreator.SkillTargetIndexs[i], !isAttacker);
			if (boat != null)
				boat.GetComponent<CombatComponent>().addHp(-m_shipCreator.SkillTargetDamages[i], true);
		}
	}

	public void SetNeedUpdate(bool need)
	{
		m_needUpdate = need;
		if (!need)
		{
			m_son.CheckHideSkillObj();
			m_son.OnDespawn();
		}
	}

	GameObject GetBoat(int pos, bool attackSide)
	{
		List<GameObject> list = attackSide ? m_shipCreator.AttackList : m_shipCreator.DefendList;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].GetComponent<CombatComponent>().m_posIndex == pos)
				return list[i];
		}
		return null;
	}
}
