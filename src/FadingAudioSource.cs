using UnityEngine;

/// <summary>
/// Fades the AudioSource beside it over to another clip: the clip playing fades out over fadeTime, then the new
/// one starts and fades in to its volume. While SoundManager's music is off it stays stopped; the track it stopped,
/// or a clip asked for meanwhile, starts once the music is on again.
/// </summary>
public class FadingAudioSource : MonoBehaviour
{
	public float fadeTime = 1.0f;

	AudioSource m_source;
	AudioClip m_nextClip;
	float m_nextVolume;
	bool m_nextLoop;
	float m_volume;

	void Awake()
	{
		m_source = GetComponent<AudioSource>();
	}

	public void Fade(AudioClip clip, float volume, bool loop)
	{
		m_nextClip = clip;
		m_nextVolume = volume;
		m_nextLoop = loop;
		if (!m_source.isPlaying && SoundManager.IsBGMEnabled())
			Switch();
	}

	void Switch()
	{
		m_source.clip = m_nextClip;
		m_source.loop = m_nextLoop;
		m_source.volume = 0f;
		m_volume = m_nextVolume;
		m_nextClip = null;
		m_source.Play();
	}

	void Update()
	{
		if (!SoundManager.IsBGMEnabled())
		{
			if (m_source.isPlaying && m_nextClip == null)
				Fade(m_source.clip, m_volume, m_source.loop);
			m_source.Stop();
			return;
		}
		float step = Time.deltaTime / fadeTime;
		if (m_nextClip != null)
		{
			m_source.volume -= step * m_volume;
			if (m_source.volume <= 0f || !m_source.isPlaying)
				Switch();
		}
		else if (m_source.volume < m_volume)
			m_source.volume = Mathf.Min(m_volume, m_source.volume + step * m_volume);
	}
}
