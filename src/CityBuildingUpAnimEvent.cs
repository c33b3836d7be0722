using UnityEngine;

/// <summary>
/// Animation-event receiver on a child of the effect. It forwards clip-end events to the parent's
/// player.
/// </summary>
public class CityBuildingUpAnimEvent : MonoBehaviour {

	private LuaMono m_parentAnim;
	// Use this for initialization
	void Start () {
		
		GameObject parentObj = transform.parent.gameObject;
		// Null when the parent has no player, in which case events are dropped.
		m_parentAnim = Common.GetLuaMonoComp(parentObj, "CityBuildingUpgradeAnimtorPlayer");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnAnimationEnd(string eventName)
	{
		if(m_parentAnim != null)
		{
			m_parentAnim.CallVoidFunction("OnAnimationEnd" , eventName);
		}
	}
}
