using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gas bomb skill effect (pool "SkillGasBombs"): its targets and their damages are filled after StartGasBomb.
/// </summary>
public class SkillShootGasBomb : MonoBehaviour
{
	public List<Transform> m_target = new List<Transform>();
	public List<int> m_damage = new List<int>();

	public void StartGasBomb(Vector3 pos, bool isAttacker, SkillShootAllTargetSon owner)
	{
		throw new NotImplementedException();
	}
}
