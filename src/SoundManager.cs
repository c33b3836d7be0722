using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music and sound effects by clip name, and switches music and effects on and off.
/// </summary>
public class SoundManager
{
	const string k_soundPath = "Sounds/SoundData/";
	const string k_battleBGM = "m_battle";
	const string k_battleRetreatBGM = "m_battle_retreat";

	private static SoundManager m_instance;

	// One source per clip name, on an object kept across loads; music plays on the one music source.
	GameObject m_root;
	AudioSource m_music;
	Dictionary<string, AudioSource> m_sources = new Dictionary<string, AudioSource>();
	bool m_enableBGM = true;
	bool m_enableSFX = true;
	string m_lastMusic;
	string m_musicBeforeBattle;

	public static SoundManager getInstance()
	{
		if (m_instance == null)
			m_instance = new SoundManager();
		return m_instance;
	}

	GameObject Root()
	{
		if (m_root == null)
		{
			m_root = new GameObject("SoundManager");
			GameObject.DontDestroyOnLoad(m_root);
			m_music = m_root.AddComponent<AudioSource>();
			m_sources.Clear();
		}
		return m_root;
	}

	void Play(string name, bool loop)
	{
		if (loop)
			m_lastMusic = name;
		if (loop ? !m_enableBGM : !m_enableSFX)
			return;
		AudioClip clip = Resources.Load(k_soundPath + name) as AudioClip;
		if (clip == null)
		{
			Debug.LogWarning("SoundManager: no clip " + name);
			return;
		}
		Root();
		AudioSource source = m_music;
		if (!loop && !m_sources.TryGetValue(name, out source))
		{
			source = m_root.AddComponent<AudioSource>();
			m_sources[name] = source;
		}
		source.clip = clip;
		source.loop = loop;
		source.volume = loop ? SoundConfig.getInstance().m_musicVolume : SoundConfig.getInstance().m_soundVolume;
		source.Play();
	}

	public static void Play2DSound(string name, bool loop)
	{
		getInstance().Play(name, loop);
	}

	/// <summary>
	/// Plays one of count variants of the sound, name_1 .. name_count, chosen at random.
	/// </summary>
	public static void PlayRandom2DSound(string name, bool loop, int count)
	{
		getInstance().Play(name + "_" + UnityEngine.Random.Range(1, count + 1), loop);
	}

	public static void StopSound(string name)
	{
		SoundManager sm = getInstance();
		AudioSource source;
		if (sm.m_sources.TryGetValue(name, out source) && source != null)
			source.Stop();
		if (sm.m_music != null && sm.m_music.clip != null && sm.m_music.clip.name == name)
			sm.m_music.Stop();
	}

	public static void StopAll()
	{
		SoundManager sm = getInstance();
		if (sm.m_root == null)
			return;
		foreach (AudioSource source in sm.m_root.GetComponents<AudioSource>())
			source.Stop();
	}

	/// <summary>
	/// Off stops the music and keeps later music silent; on plays the last music asked for again.
	/// </summary>
	public static void SetEnableBGM(bool enable)
	{
		SoundManager sm = getInstance();
		sm.m_enableBGM = enable;
		if (!enable && sm.m_music != null)
			sm.m_music.Stop();
		else if (enable && sm.m_lastMusic != null)
			sm.Play(sm.m_lastMusic, true);
	}

	public static bool IsBGMEnabled()
	{
		return getInstance().m_enableBGM;
	}

	public static void SetEnableSFX(bool enable)
	{
		SoundManager sm = getInstance();
		sm.m_enableSFX = enable;
		if (!enable)
		{
			foreach (AudioSource source in sm.m_sources.Values)
				if (source != null)
					source.Stop();
		}
	}

	/// <summary>
	/// The battle music replaces the music playing; StopBattleBGM brings that music back.
	/// </summary>
	public static void PlayBattleBGM()
	{
		SoundManager sm = getInstance();
		if (sm.m_lastMusic != k_battleBGM && sm.m_lastMusic != k_battleRetreatBGM)
			sm.m_musicBeforeBattle = sm.m_lastMusic;
		sm.Play(k_battleBGM, true);
	}

	public static void StopBattleBGM()
	{
		SoundManager sm = getInstance();
		if (sm.m_music != null)
			sm.m_music.Stop();
		sm.m_lastMusic = sm.m_musicBeforeBattle;
		if (sm.m_musicBeforeBattle != null)
			sm.Play(sm.m_musicBeforeBattle, true);
	}

	public void MPlayBattleRetreatBGM()
	{
		Play(k_battleRetreatBGM, true);
	}
}
