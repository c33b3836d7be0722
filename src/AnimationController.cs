using UnityEngine;

public class AnimationController : MonoBehaviour
{
	public string animName = null;

	// Use this for initialization
	void Start ()
	{
		StartAnimation();
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	private void StartAnimation()
	{
		// Random offset of up to two seconds into the clip so identical objects do not start
		// together.
		float startTime = Random.Range (0.0f, 2.0f);
		UnityEngine.AnimationState animationState = animation[animName];
		animationState.time = startTime;
		animation.Play(animName);
	}
}
