using UnityEngine;

/// <summary>
/// 给飞机等随机播放的动画的随机播放时间
/// </summary>
public class RandomAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Animation anim = this.animation;
		if(anim != null)
		{
			foreach(UnityEngine.AnimationState animState in this.animation) {
				// Starting each state at a random normalized time keeps copies of the same prefab
				// from animating in lockstep.
				animState.normalizedTime = Random.value;
			}
		}
		else
		{
			Animator animator = this.gameObject.GetComponent<Animator>();
			if(animator != null)
			{
				int layer = 0;
				AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(layer);
				// Only layer 0 is desynchronised; the current state is restarted at a random point
				// between 0 and 1 of its length.
				animator.Play(state.nameHash, layer, Random.value);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
