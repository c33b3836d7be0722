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

	private static AudioSource s_battleBGM;

	public static void PlayBattleBGM()
	{
		PlayBattleMusic("m_battle");
	}

	public static void StopBattleBGM()
	{
		if (s_battleBGM != null)
			s_battleBGM.Stop();
	}

	public void MPlayBattleRetreatBGM()
	{
		PlayBattleMusic("m_battle_retreat");
	}

	static void PlayBattleMusic(string name)
	{
		if (s_battleBGM == null)
		{
			GameObject go = new GameObject("BattleBGM");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_battleBGM = go.AddComponent<AudioSource>();
		}
		s_battleBGM.clip = Resources.Load("Sounds/SoundData/" + name) as AudioClip;
		s_battleBGM.loop = true;
		s_battleBGM.Play();
	}
}
