/*
 * Places and removes building models on numbered slot points and drives each slot's effects,
 * animation player and info flag through functions registered by name in Awake. Start collects the
 * slot points from children of "citybuildingbase_fbx" named "Point" plus a number, and finds the
 * InsideBuilding and OutsideBuilding children. Every slot handler indexes m_pointList, so it
 * relies on Start having run. A building id maps to a type by integer division by 1000, and that
 * type picks the prefab, the CSBuildingMgr.buildingList bucket and the effect prefab suffix.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using LitJson;


public class CityBuildingBase : CSharpClass {

	/// <summary>
	/// Maps each slot number to its point object, filled once in Start; AddBuilding parents models
	/// here, and the effect and info lookups search under it.
	/// </summary>
	private Dictionary<int, GameObject> m_pointList;
	private Dictionary<int, GameObject> m_pointInfoList;
	private Dictionary<int ,GameObject> m_infoList;
	/// <summary>
	/// Matches children named "Building" plus digits, e.g. "Building12(Clone)"; group 1 captures
	/// "12". Only these children count as the building model of a slot.
	/// </summary>
	private Regex m_buildingModelRegex = new Regex("^Building(\\d+)");

	private GameObject m_selectBuildingModel;

	private GameObject m_inside;
	private GameObject m_outside;

	private Dictionary<int, Material> m_unselectMat = new Dictionary<int, Material>();
	private Dictionary<int, Material> m_selectMat = new Dictionary<int, Material>();

	private Dictionary<int, string> m_updateAnimPrebName = new Dictionary<int, string>();
	
	// Use this for initialization
	public override void Start () {
		GameObject buildingPointObj = GameObject.Find("citybuildingbase_fbx");

		m_infoList = new Dictionary<int ,GameObject>();
		m_pointList = new Dictionary<int, GameObject>();
		m_pointInfoList = new Dictionary<int,GameObject>();
		foreach(Transform child in buildingPointObj.transform)
		{
			if(child.gameObject.name.StartsWith("Point"))
			{
				// The text after "Point" must parse as an int, e.g. "Point7" gives slot 7; a
				// non-numeric suffix throws, and so does a repeated number in Add.
				int id = int.Parse(child.gameObject.name.Substring(5));
				m_pointList.Add( id , child.gameObject );
			}
		}

		foreach(Transform t in gameObject.transform)
		{
			if(t.gameObject.name == "InsideBuilding")
			{
				m_inside = t.gameObject;
			}
			else if(t.gameObject.name == "OutsideBuilding")
			{
				m_outside = t.gameObject;
			}
		}
	}

	public override void Awake()
	{
		{
			// Each handler is stored under its own name in the delegate table inherited from
			// CSharpClass; the names must be unique, since Dictionary.Add throws on a repeat.
			MyVoidDelegate fun = new MyVoidDelegate(AddBuilding);
			m_funcVoidList.Add("AddBuilding", fun);
		}

		{
			MyVoidDelegate fun = new MyVoidDelegate(DestroyBuilding);
			m_funcVoidList.Add("DestroyBuilding", fun);
		}

		{
			MyVoidDelegate fun = new MyVoidDelegate(UpgradeBuilding);
			m_funcVoidList.Add("UpgradeBuilding", fun);
		}

		{
			MyVoidDelegate fun = new MyVoidDelegate(BuildBuilding);
			m_funcVoidList.Add("BuildBuilding", fun);
		}

		//RemoveBuilding
		{
			MyVoidDelegate fun = new MyVoidDelegate(RemoveBuilding);
			m_funcVoidList.Add("RemoveBuilding", fun);
		}
		//PlayBuildingAnim
		{
			MyVoidDelegate fun = new MyVoidDelegate(PlayBuildingAnim);
			m_funcVoidList.Add("PlayBuildingAnim" , fun);
		}
		{
			MyVoidDelegate fun = new MyVoidDelegate(SetSwitchBuilding);
			m_funcVoidList.Add("SetSwitchBuilding" , fun);
		}
		//PlayEffect 
		{
			MyVoidDelegate fun = new MyVoidDelegate(PlayEffect);
			m_funcVoidList.Add("PlayEffect", fun);
		}

		{
			MyVoidDelegate fun = new MyVoidDelegate(RemoveEffect);
			m_funcVoidList.Add("RemoveEffect" , fun);
		}

		{
			MyVoidDelegate fun = new MyVoidDelegate(SetBuildingFlag);
			m_funcVoidList.Add("SetBuildingFlag" , fun);
		}

		{
			MyDelegate fun = new MyDelegate(GetBuildingBySlot);
			m_funcList.Add("GetBuildingBySlot", fun);
		}

		
		Init();

	}

	// Update is called once per frame
	public override void Update () {
	}


	void AddCameraPoint()
	{
	}
	
	void AddBuilding(params object[] args)
	{
		// args: slot number, building id. Slots above 43 are ignored. The type is the id divided
		// by 1000, e.g. id 12005 gives type 12 and the prefab "Building12_new", falling back to
		// "Building12" when that is absent.
		int slot = (int)args[0];
		int buildingId = (int)args[1];
		int buildingType = buildingId/1000;
		if(slot > 43)
		{
			return;
		}
		GameObject buildingPrefab = Resources.Load("_GameObject/Building/Building" + buildingType.ToString() + "_new") as GameObject ;
		if(buildingPrefab == null)
		{
			buildingPrefab = Resources.Load("_GameObject/Building/Building" + buildingType.ToString()) as GameObject ;
		}
		GameObject building = GameObject.Instantiate(buildingPrefab) as GameObject;
		
		if(GlobalSetting.m_DeviceClass == GlobalSetting.DeviceClass.ANDROID_LOW)
		{
			SetShadowLayer(building.transform);
		}

		// Every placed model is also kept in CSBuildingMgr.buildingList under its type, and the
		// list is created on first use; RemoveBuilding takes the model out again.
		if(!(CSBuildingMgr.buildingList.ContainsKey(buildingType)))
		{
			CSBuildingMgr.buildingList.Add(buildingType, new List<GameObject>());
		}
		CSBuildingMgr.buildingList[buildingType].Add(building);

		building.transform.parent = m_pointList[slot].transform;
		building.transform.localPosition = Vector3.zero;
		building.transform.localEulerAngles = Vector3.zero;
		
		// This must come after the parenting above, since SetAddressObjActive looks for
		// "BuildingPoint/Address" under the model's parent, the slot point; an occupied slot hides
		// that marker.
		SetAddressObjActive(building ,false);
	}

	/// <summary>
	/// Walks the hierarchy depth-first. A child whose name contains "shadow" is raised 0.05 above
	/// its parent, made partly transparent through its material's _Color alpha and moved to the
	/// Default layer, and its own children are not visited.
	/// </summary>
	void SetShadowLayer(Transform obj)
	{
		foreach( Transform t in obj )
		{
			if(t.name.Contains("shadow"))
			{
				t.localPosition = new Vector3(0.0f , 0.05f , 0.0f);
				Color modelColor = t.renderer.material.color;
				modelColor.a = 0.5294118f;
				t.renderer.material.SetColor ("_Color", modelColor);
				t.gameObject.layer = LayerMask.NameToLayer("Default");
				continue;
			}
			SetShadowLayer( t );
		}
	}
	
	void DestroyBuilding(params object[] args)
	{
		int slotID = (int)args[0];
		int newBuildID = (int)args[1];
	}
	
	void UpgradeBuilding(params object[] args)
	{
		int slotID = (int)args[0];
		int newBuildID = (int)args[1];
	}
	
	void BuildBuilding(params object[] args)
	{
		int slotID = (int)args[0];
		int newBuildID = (int)args[1];
	}

	/// <summary>
	/// Returns the first direct child of the slot point whose name matches m_buildingModelRegex, or
	/// null when the slot holds no model; an unknown slot throws from the dictionary indexer.
	/// </summary>
	GameObject GetBuildingModel(int slotID)
	{
		foreach(Transform child in m_pointList[slotID].transform)
		{
			if(m_buildingModelRegex.IsMatch(child.gameObject.name))
			{
				return child.gameObject;
			}
		}
		return null;
	}

	string GetBuildingIDFromName(string name)
	{
		Match match = m_buildingModelRegex.Match(name);
		GroupCollection group = match.Groups;
		return group[1].ToString();
	}

	/// <summary>
	/// Undoes AddBuilding. The buildingList bucket for the id's type must already exist, because
	/// the indexer throws otherwise. The slot's address marker is shown again, and its cached info
	/// entry is dropped so the next SetBuildingFlag searches for BuildingInfo again.
	/// </summary>
	void RemoveBuilding(params object[] args)
	{
		int slotID = (int)args[0];
		int buildingId = (int)args[1];

		int buildingType = buildingId / 1000;
		GameObject building = GetBuildingModel(slotID);
		if(building != null)
		{
			CSBuildingMgr.buildingList[buildingType].Remove(building);
			SetAddressObjActive(building,true);
			m_infoList.Remove(slotID);
			GameObject.Destroy(building);
		}
	}

	void SetAddressObjActive(GameObject obj, bool b)
	{
		if(obj != null)
		{
			Transform address = obj.transform.parent.FindChild("BuildingPoint/Address");
			if(address != null)
			{
				address.gameObject.SetActive(b);
			}
		}
	}

	/// <summary>
	/// args: slot number, effect state. Only the first direct child of the slot carrying a
	/// CityBuildingUpgradeAnimtorPlayer Lua component gets PlayAnim with the state; a slot without
	/// one does nothing.
	/// </summary>
	void PlayBuildingAnim(params object[] args)
	{
		int slotId = (int)args[0];
		int state = (int)args[1];

		foreach ( Transform child in m_pointList[slotId].transform)
		{
			LuaMono player = Common.GetLuaMonoComp(child.gameObject, "CityBuildingUpgradeAnimtorPlayer");
			if(player != null)
			{
				player.CallVoidFunction("PlayAnim" , state);
				break;
			}
		}
	}
	
	void SetSwitchBuilding(params object[] args)
	{
		int inside = (int)args[0];
		if(inside == 0)
		{
			m_inside.SetActive(true);
			m_outside.SetActive(false);
		}
		else
		{
			m_inside.SetActive(false);
			m_outside.SetActive(true);
		}
	}

	/// <summary>
	/// args: slot, building id, effect flag. An existing "BuildingUpgradeAnim" child blocks a new
	/// effect, so a flag sent while one is present changes nothing. Otherwise the flag group picks
	/// the prefab: upgrade flags give "BuildingUpgradeAnim" and build flags "BuildingBuildAnim",
	/// each with the type's suffix.
	/// </summary>
	void PlayEffect(params object[] args)
	{
		int slotId = (int)args[0];
		int buildingId = (int)args[1];
		int effectFlag = (int)args[2];

		GameObject pointModel = m_pointList[slotId];

		Transform effectTrans = pointModel.transform.FindChild("BuildingUpgradeAnim");
		GameObject effectModel = null;

		if(effectTrans != null)
		{
			effectModel = effectTrans.gameObject;
		}

		CityBuildingAnimController anim = null;

		if(effectModel == null)
		{
			GameObject effect = null;
			int buildingType = buildingId / 1000;
			string extName = GetUpAnimExtName(buildingType);


			if(effectFlag == ConstLoader.SA_BuildingEffect["StartUp"] || 
			   effectFlag == ConstLoader.SA_BuildingEffect["UpGrade"] || 
			   effectFlag == ConstLoader.SA_BuildingEffect["EndUp"]
			   )
			{
				effect = CustomResManager.Load("_GameObject/Building/BuildingUpgradeAnim" + extName) as GameObject;
			}
			else if(effectFlag == ConstLoader.SA_BuildingEffect["StartBuild"] || 
			        effectFlag == ConstLoader.SA_BuildingEffect["Build"] ||
			        effectFlag == ConstLoader.SA_BuildingEffect["EndBuild"]
			        )
			{
				effect = CustomResManager.Load("_GameObject/Building/BuildingBuildAnim" + extName) as GameObject;
			}
			effectModel = GameObject.Instantiate(effect) as GameObject;
			effectModel.transform.parent = pointModel.transform;
			effectModel.transform.localPosition = Vector3.zero;
			// The fixed name lets later PlayEffect and RemoveEffect calls find this instance
			// whichever prefab it came from.
			effectModel.name = "BuildingUpgradeAnim";

			effectModel.particleSystem.Play();

			// Only the two end flags call DestroyDelay on the effect's CityBuildingAnimController,
			// so the prefab must carry that component.
			if(effectFlag == ConstLoader.SA_BuildingEffect["EndUp"] || effectFlag == ConstLoader.SA_BuildingEffect["EndBuild"])
			{
				anim = effectModel.GetComponent<CityBuildingAnimController>();
				anim.DestroyDelay();
			}
		}
	}

	/// <summary>
	/// Destroys the slot's "BuildingUpgradeAnim" child if one is present; the building id is used
	/// only in the log line.
	/// </summary>
	void RemoveEffect(params object[] args)
	{
		int slotId = (int)args[0];
		int buildingId = (int)args[1];
		Debug.Log("RemoveEffect: " + slotId + " " +  buildingId);
		GameObject pointModel = m_pointList[slotId];

		Transform effectTrans = pointModel.transform.FindChild("BuildingUpgradeAnim");
		GameObject effectModel = null;

		
		if(effectTrans != null)
		{
			effectModel = effectTrans.gameObject;
		}
		if(effectModel != null)
		{
			GameObject.Destroy(effectModel);
		}
	}

	/// <summary>
	/// args: show flag, slot, building id, item state bits, level. Slots above 43 are ignored, and
	/// only the show flag, state and level go on to the slot's CityBuildingInfo.
	/// </summary>
	void SetBuildingFlag(params object[] args)
	{
		bool bshow = (bool)args[0];
		int slotId = (int)args[1];
		int buildingId = (int)args[2];
		int itemState = (int)args[3];
		int level = (int)args[4];

		if(slotId > 43)
		{
			return;
		}
		GameObject pointModel = m_pointList[slotId];
		LuaMono info = null;
		
		
		// The null test also covers a cached object that Unity has destroyed, because == null
		// holds for destroyed objects. In that case the else branch searches the slot's whole
		// hierarchy for "BuildingInfo" and caches the result.
		if(m_infoList.ContainsKey(slotId) && m_infoList[slotId] != null)
		{
			info = Common.GetLuaMonoComp(m_infoList[slotId], "CityBuildingInfo");
			info.CallVoidFunction("SetBuildingFlag" , bshow, itemState, level);
		}
		else
		{
			Transform t = GameUtils.TraverseFindChildObj(pointModel.transform , "BuildingInfo");
			GameObject buildingInfo = t.gameObject;
			m_infoList[slotId] = buildingInfo;
			info = Common.GetLuaMonoComp(m_infoList[slotId], "CityBuildingInfo");
			info.CallVoidFunction("SetBuildingFlag" , bshow, itemState, level);
		}
	}


	GameObject GetBuildingBySlot(params object[] args)
	{
		// The slot is parsed from the argument's text, so both an int and a string such as "7"
		// work.
		int slotId = int.Parse(args[0].ToString());
		return GetBuildingPoint(slotId);
	}

	GameObject GetBuildingPoint(int slotId)
	{
		return m_pointList[slotId];
	}

	string GetUpAnimExtName(int buildingType)
	{
		return m_updateAnimPrebName[buildingType];
	}

	void Init()
	{
		m_updateAnimPrebName.Clear();

		TextAsset tf = CustomResManager.Load("_GameObject/DataConfig/BuildingUpAnim") as TextAsset;
		if(tf == null)
		{
			tf = Resources.Load("_GameObject/DataConfig/BuildingUpAnim") as TextAsset;
		}
		string data = tf.text;

		// The JSON must be one object whose keys are integer building types and whose values are
		// suffixes, e.g. {"12":"_a"} makes PlayEffect load "BuildingUpgradeAnim_a" for type 12; a
		// non-integer key throws in int.Parse.
		JsonData jd =  LitJson.JsonMapper.ToObject(data);
		IDictionary keySet = jd;

		foreach(string keySetKey in keySet.Keys)
		{
			int keyId = int.Parse(keySetKey);
			string value = keySet[keySetKey].ToString();
			m_updateAnimPrebName.Add(keyId ,value);
		}
	}
}
