using UnityEngine;

public class CityMoveAnimController : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	
	}

	// 这个东西挂在和模型树同级的节点下面，所以销毁这个东西后清理掉这个模型树
	public void DestroySelf()
	{
		// Parks every "_up" clip at its first frame with speed 0, so the model holds its starting
		// pose.
		if (animation)
		{
			foreach (UnityEngine.AnimationState state in animation)
			{
				if (state.name.Contains("_up"))
				{
					animation.Play(state.name);
					animation[state.name].time = 0;
					animation[state.name].speed = 0;
				}
			}
		}
		
		//启动摧毁模型，因为此节点是作为摧毁点的子节点加入的，所以此处需要向上查找回根节点。
		WorldMapMgr.getInstance().DestroyPoint(transform.parent.parent.parent.gameObject);
	}
}
