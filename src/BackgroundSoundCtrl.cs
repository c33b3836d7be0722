/*
 * Loops background music. A coroutine loads one of three idle clips at random, fades to it through
 * FadingAudioSource, and waits until one second before the clip ends before picking the next.
 */
using UnityEngine;
using System.Collections;

public class BackgroundSoundCtrl : MonoBehaviour
{

	private AudioSource audioSource;
	private FadingAudioSource fadeAudio;

	void Start () {
		audioSource = this.gameObject.GetComponent<AudioSource>();
		fadeAudio = this.gameObject.GetComponent<FadingAudioSource>();
		StartCoroutine("PlayMusic");
	}

	void Update () { 
		
	}

	IEnumerator PlayMusic () {
		while (true) {
			// Integer Random.Range excludes its upper bound, so i is 1, 2 or 3.
			int i = Random.Range(1,4);
			AudioClip nextClip = Resources.Load("Sounds/SoundData/m_idle_"+ i ) as AudioClip; 
			Debug.LogError(nextClip.name);
			fadeAudio.Fade(nextClip, 1.0f,false);
			Debug.LogError(nextClip.length);
			yield return new WaitForSeconds(nextClip.length - 1.0f);
		} 
	} 
}
