using System;
using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects by clip name, and switches music and effects on and off.
/// </summary>
public class SoundManager
{
	private static SoundManager m_instance;

	public static SoundManager getInstance()
	{
		if (m_instance == null)
			m_instance = new SoundManager();
		return m_instance;
	}

	public static void Play2DSound(string name, bool loop)
	{
		throw new NotImplementedException();
	}

	public static void PlayRandom2DSound(string name, bool loop, int count)
	{
		throw new NotImplementedException();
	}

	public static void StopSound(string name)
	{
		throw new NotImplementedException();
	}

	public static void StopAll()
	{
		throw new NotImplementedException();
	}

	public static void SetEnableBGM(bool enable)
	{
		throw new NotImplementedException();
	}

	public static void SetEnableSFX(bool enable)
	{
		throw new NotImplementedException();
	}

	public static void PlayBattleBGM()
	{
		throw new NotImplementedException();
	}

	public static void StopBattleBGM()
	{
		throw new NotImplementedException();
	}

	public void MPlayBattleRetreatBGM()
	{
		throw new NotImplementedException();
	}
}
