using System;
using UnityEngine;

/// <summary>
/// Fades the AudioSource beside it over to another clip.
/// </summary>
public class FadingAudioSource : MonoBehaviour
{
	public void Fade(AudioClip clip, float volume, bool loop)
	{
		throw new NotImplementedException();
	}
}
