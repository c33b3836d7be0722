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

	public bool isInTutorialMapBattle()
	{
		return m_tutorialMap != null;
	}

	public void removeTroopInfo(int side)
	{
		throw new NotImplementedException();
	}
}
