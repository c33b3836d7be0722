using UnityEngine;

/// <summary>
/// Plays a hero portrait's mood (0 common, 2 sad, 4 happy, 5 angry).
/// </summary>
public class HeroHeadControl : MonoBehaviour
{
	public void SetHeroHeadState(int mood)
	{
		GetComponent<Animator>().SetInteger("state", mood);
	}
}
