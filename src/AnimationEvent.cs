using UnityEngine;

public class AnimationEvent : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Event()
	{
		// Meant to be called by an animation event at the end of a clip, hiding the object rather
		// than destroying it.
		this.gameObject.SetActive (false);
	}
}
