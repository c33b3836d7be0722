using System;
using UnityEngine;

/// <summary>
/// The tutorial's state: whether a tutorial map battle runs, its map (m_tutorialMap) and its troops.
/// </summary>
public class TutorialMgr
{
	private static TutorialMgr m_instance;

	public static TutorialMgr getInstance()
	{
		if (m_instance == null)
			m_instance = new TutorialMgr();
		return m_instance;
	}

	public TutorialMapBattle m_tutorialMap;

	/// <summary>
	/// The tutorial map battle runs while its map (FTE01) is there.
	/// </summary>
	public bool isInTutorialMapBattle()
	{
		return m_tutorialMap != null;
	}

	/// <summary>
	/// A sunk ship of a side (1 attacker, 0 defender); the tutorial keeps no troop info outside its map battle.
	/// </summary>
	public void removeTroopInfo(int side)
	{
	}
}
