/*
 * Shows a slot's building info marker. SetBuildingFlag, the only function registered in Awake,
 * toggles this object. When the object is shown, it rebuilds the level marker under the
 * grandparent's "Building_Lv_Point" and swaps the upgrade or repair icon kept as this object's
 * "buildingIcon" child. iconState remembers the last icon type, so a repeated request changes
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class CityBuildingInfo : CSharpClass {
	private string iconState;
	private static Dictionary<string, int> bc;
	// Use this for initialization
	public override void Start () {
		
	}
	
	public override void Awake()
	{
		{
			MyVoidDelegate fun = new MyVoidDelegate (SetBuildingFlag);
			m_funcVoidList.Add ("SetBuildingFlag", fun);
		}
	}

	// Update is called once per frame
	public override void Update () {
	
	}

	void SetObjActive(params object[] args)
	{
		bool isShow = (bool)args[0];
		gameObject.SetActive(isShow);
	}

	void SetBuildingFlag(params object[] args)
	{
		// args: show flag, item state bits, level. Hiding returns at once and leaves the marker
		// and icon as they were.
		bool bshow = (bool)args[0];
		int itemState = (int)args[1];
		int level = (int)args[2];
		
		SetObjActive(new object[]{bshow});
		if(!bshow)
		{
			return;
		}

		// Locked takes priority: it shows the locked marker and no icon is updated.
		if((itemState & ConstLoader.SA_BuildingFlag["Locked"]) != 0)
		{
			SetBuildingLevel(transform.parent.parent.gameObject, -1 , "Building_Lv_Point");
		}
		else
		{
			SetBuildingLevel(transform.parent.parent.gameObject, level , "Building_Lv_Point");

			// Repair is checked before CanUp, so with both bits set the repair icon wins.
			if((itemState & ConstLoader.SA_BuildingFlag["RepairIcon"]) != 0)
			{
				SetBuildingIcon(gameObject , "repair");
			}
			else if((itemState & ConstLoader.SA_BuildingFlag["CanUp"]) != 0)
			{
				SetBuildingIcon(gameObject , "up");
			}
			else
			{
				SetBuildingIcon(gameObject , "none");
			}
		}
	}
	
	
	/// <summary>
	/// Level -1 and level 0 load the Locked and Unlocked prefabs at 1.25 scale. Any other level
	/// uses worldNumberPrefs[level - 1] clamped into the list, e.g. level 3 takes index 2, and a
	/// level past the list's end takes its last entry.
	/// </summary>
	void SetBuildingLevel(GameObject build, int level , string pointName)
	{
		Transform pointLv= GameUtils.TraverseFindChildObj(build.transform , pointName);
		
		// Old markers are cleared; a building without the point has none, and gets no marker below.
		if(pointLv != null)
		foreach ( Transform child in pointLv )
		{
			GameObject.Destroy(child.gameObject);
		}
		
		if(pointLv != null)
		{
			int localLevel;
			float number_scale = 1.0f;
			
			localLevel = level -1;
			localLevel = Mathf.Clamp(localLevel ,0 , WorldMapMgr.getInstance().worldNumberPrefs.Count - 1);
			
			GameObject levelModel = null;
			switch(level)
			{
			case -1:
				levelModel = Instantiate(Resources.Load("_GameObject/Number/Locked")) as GameObject;
				number_scale = 1.25f;
				break;
			case 0:
				levelModel = Instantiate(Resources.Load("_GameObject/Number/Unlocked")) as GameObject;
				number_scale = 1.25f;
				break;
			default:
				levelModel = Instantiate(WorldMapMgr.getInstance().worldNumberPrefs[localLevel]) as GameObject;
				break;
			}
			
			
			levelModel.transform.parent = pointLv;
			levelModel.transform.position = pointLv.position;
			levelModel.transform.rotation = pointLv.rotation;
			levelModel.transform.localScale = new Vector3(1,1,1) * number_scale;
			
		}
	}

	void SetBuildingIcon(GameObject build , string type)
	{
		// Any child is taken to be the previous icon: the same type returns with nothing done, and
		// a different type destroys the "buildingIcon" child. After that, "none" records its state
		// and adds nothing, e.g. "up" then "none" just removes the up icon.
		if(build.transform.childCount > 0)
		{
			if(iconState != type)
			{
				Transform oldIcon;
				oldIcon = build.transform.FindChild("buildingIcon");
				GameObject.Destroy(oldIcon.gameObject);
			}
			else
			{
				return;
			}
		}

		iconState = type;

		GameObject ico = null;
		switch(type)
		{
			case "up":
				ico = Instantiate(Resources.Load("_GameObject/Number/LevelUpIcon")) as GameObject;
				break;
			case "repair":
				ico = Instantiate(Resources.Load("_GameObject/Number/RepairIcon")) as GameObject;
				break;
			default:
				return;
		}

		ico.name = "buildingIcon";
		ico.transform.parent = build.transform;
		ico.transform.position = build.transform.position;
		ico.transform.rotation = build.transform.rotation;
		ico.transform.localScale = new Vector3(1 , 1 , 1);
	}

	void SetParent()
	{
		foreach(Transform t in transform.parent)
		{
			if(!t.name.Contains("Building"))
			{
				transform.parent = t;
			}
		}
	}
}
