using System;
using UnityEngine;

/// <summary>
/// The skill launcher of one battle side, driven by BattleObjCreator: starts a skill of a troop against the
/// creator's skill targets, applies the damage that nothing launched, and runs only while in battle.
/// </summary>
public class SkillShootMissiles : MonoBehaviour
{
	public bool StartAllTargetSonSkill(long troopid, int casterSlot, int effect)
	{
		throw new NotImplementedException();
	}

	public bool StartTargetSonSkill(long troopid, int casterSlot, int effect)
	{
		throw new NotImplementedException();
	}

	public void ProceeSkillDamageLeft()
	{
		throw new NotImplementedException();
	}

	public bool m_needUpdate;

	public void SetNeedUpdate(bool need)
	{
		m_needUpdate = need;
	}
}
