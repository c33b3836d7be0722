using UnityEngine;

/// <summary>
/// 动画组件类
/// </summary>
public class AnimationComponent : MonoBehaviour 
{
	public bool m_isAnimPlay;
	public Animation m_anim;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Mirrors the legacy Animation's playing flag each frame so other code can poll it without
		// touching the component.
		m_isAnimPlay = m_anim.isPlaying;
	}
}
