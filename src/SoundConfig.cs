/// <summary>
/// The sound settings, made once when first asked for.
/// </summary>
public class SoundConfig
{
	private static SoundConfig m_instance;

	public float m_musicVolume = 0.6f;
	public float m_soundVolume = 1f;

	public static SoundConfig getInstance()
	{
		if (m_instance == null)
			m_instance = new SoundConfig();
		return m_instance;
	}
}
