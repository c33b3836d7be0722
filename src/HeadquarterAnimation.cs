using UnityEngine;

/// <summary>
/// 第一基地动画.
/// </summary>
public class HeadquarterAnimation : MonoBehaviour {
	public ShootBase shootBase;
	
	private Animation anim;
	// Use this for initialization
	void Start () {
		anim = this.gameObject.animation;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// 开火
	public void Fire(){
		// Called from an animation event on the fire clip, so the shot lines up with the animation
		// frame; index 0 picks the first shoot point.
		shootBase.ShootTargetByAnim(0);
	}
}
