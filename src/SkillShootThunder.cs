using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The thunder skill effect (pool "SkillThunder"): its targets and their damages are filled after StartThunder.
/// </summary>
public class SkillShootThunder : MonoBehaviour
{
	public List<Transform> m_target = new List<Transform>();
	public List<int> m_damage = new List<int>();

	public void StartThunder(Transform thunderPoint, bool isAttacker, SkillShootAllTargetSon owner, BattleObjCreator creator)
	{
		throw new NotImplementedException();
	}
}
