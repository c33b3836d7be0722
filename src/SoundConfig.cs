using System;

/// <summary>
/// The sound settings, made once when first asked for.
/// </summary>
public class SoundConfig
{
	public static SoundConfig getInstance()
	{
		throw new NotImplementedException();
	}
}
