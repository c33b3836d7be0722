using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.IO;
public class Loading : MonoBehaviour {
	const bool k_useEnumerator = true;
	static bool is_done = false;
	
	#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IPHONE
	static AssetBundle mAllDependenciesBundle = null;
	static AssetBundle mCityDependenciesBundle = null;
	static AssetBundle mMapsDependenciesBundle = null;
	#endif
	
	public static string mLoadLevel = string.Empty;
	public bool IsOneLevel;

	public static bool IsLoading = false;
	public static bool IsCity = false;
	public static bool IsMap = false;
	public static bool IsTutorialMap = false;
	static string mCurRootObjName = string.Empty;

	public GameObject loadingCamera;
	public GameObject loadingSeamapPrefab;
	public float fovMin;
	public float fovMax;
	public float fovChangeTime;
	float curfov;

	float curFovTime;
	bool needChangeFov = false;
	
	public static bool isLoadingDataDone = false; 
	public static bool hasSendLoadingDoneMsg = false;
	public static int reference;

	public static bool is_loading_map_scene = false;
	public static bool is_loading_battle_scene = false;

	int progress;

	void Start() {
		needChangeFov = false;
		curFovTime = 0;
		StartCoroutine("loadScene");
	}
	
	IEnumerator CacheResource() {
		yield return null;
	}

	public static void Restart() {
		mLoadLevel = "Game_01_test_start"; 
		IsCity = false; IsMap = false; IsTutorialMap = false;
		UnityEngine.Application.LoadLevel(mLoadLevel);
	}

	public static void ClearIsDone() {
		is_done = false;
	}

	public static bool IsDone() {
		return is_done;
	}
	
	public static void SetLoadLevel(string level)
	{
		mLoadLevel = level;
	}

	public void StartLoadScene() {
		StartCoroutine(loadScene());
	}

	void OnLoadingBegin() {
		GlobalSetting.OnBeginLoading();

		SoundConfig.getInstance();
	}

	void OnLoadingEnd() {

	}

	void loadSceneB() {
		Debug.LogError("loadSceneB");

		OnLoadingBegin();

		if (mLoadLevel != string.Empty) {
		#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IPHONE
		IsLoading = true;
		
		System.GC.Collect();

		WorldMapMgr.getInstance().OnMapUnload ();

		IsCity = mLoadLevel == "Game_03_City";
		IsMap = mLoadLevel == "Game_Map";
		IsTutorialMap = mLoadLevel == "FTE01";
	
		if (IsMap) {
			is_loading_map_scene = true;

			int mapType = RoleMgr.CurrentRole.mapType;
			mLoadLevel = WorldMapMgr.GetMapName(mapType);

			if (mLoadLevel == string.Empty) {
				Debug.LogError("Cannot find map for mapType: " + mapType);
				mLoadLevel = "Game_04_Map";
			}
		}

		if (IsTutorialMap) {
			WorldMapMgr.getInstance().HideObjForBattle(false);
		}
			
		UnityEngine.Application.LoadLevel(mLoadLevel);
		
		is_done = true;
		IsLoading = false;
		#endif
		
		}
	}

	IEnumerator loadScene() {
		OnLoadingBegin();
		if (mLoadLevel != string.Empty) {
		#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IPHONE
		IsLoading = true;

		System.GC.Collect();

		WorldMapMgr.getInstance().OnMapUnload ();
		
		string streamPath = Application.streamingAssetsPath + "/";
		
		// On Android the streaming assets path is already a jar:file:// URL into the package.
		string pathPrefix = streamPath.Contains("://") ? streamPath : "file://" + streamPath;

		IsCity = mLoadLevel == "Game_03_City";
		IsMap = mLoadLevel == "Game_Map";
		IsTutorialMap = mLoadLevel == "FTE01";

		if (IsMap) {
			WorldMapMgr.getInstance().isLoadOceanTile = ONLOADOCEANTILE.INIT;
			is_loading_map_scene = true;

			int mapType = RoleMgr.CurrentRole.mapType;
			mLoadLevel = WorldMapMgr.GetMapName(mapType);

			if (mLoadLevel == string.Empty) {
				Debug.LogError("Cannot find map for mapType: " + mapType);
				mLoadLevel = "Game_04_Map";
			}
		}

		if (IsTutorialMap) {
			WorldMapMgr.getInstance().HideObjForBattle(false);
		}

		if (IsOneLevel) {
			if (IsCity || IsMap) {
				if (mCurRootObjName.Length > 0) {
					GameObject curRootObj = GameObject.Find(mCurRootObjName);
					DestroyObject(curRootObj);
					mCurRootObjName = string.Empty;
					yield return new WaitForSeconds(0.1f);
				}

				loadingCamera.SetActive(true);

				GameObject loadingSeaMap = Instantiate(loadingSeamapPrefab) as GameObject;

				needChangeFov = true;
				if(IsMap)
				{
					curfov = fovMin;
				}
				else
				{
					curfov = fovMax;
				}
	
				Camera.main.fieldOfView = curfov;
				curFovTime = 0;


				string skyBoxPath = pathPrefix + mLoadLevel + ".skybox.assets";
				WWW wwwSky = new WWW(skyBoxPath);
				yield return wwwSky;

				Material skyMaterial = null;
				Object[] objs = wwwSky.assetBundle.LoadAll();
				foreach(Object obj in objs)
				{
					Material m = obj as Material;
					if(m)
					{
						skyMaterial = m;
						break;
					}
				}

				RenderSettings.skybox = skyMaterial;
				wwwSky.assetBundle.Unload(false);

						// Read through WWW: on Android the file lies inside the package, where File cannot open it.
						WWW wwwSetting = new WWW(pathPrefix + mLoadLevel + ".rendersetting");
						yield return wwwSetting;
						string content = wwwSetting.text;
						JsonData data = JsonMapper.ToObject(content);

						if (data != null && data.Count > 0)
						{
						JsonData ambientLight = data["ambientLight"];
						Color ambientLightColor = new Color();
						ambientLightColor.r = (float)((double)ambientLight["r"]);
						ambientLightColor.g = (float)((double)ambientLight["g"]);
						ambientLightColor.b = (float)((double)ambientLight["b"]);
						ambientLightColor.a = (float)((double)ambientLight["a"]);
						RenderSettings.ambientLight = ambientLightColor;
						RenderSettings.flareFadeSpeed = (float)((double)data["flareFadeSpeed"]);
						RenderSettings.flareStrength = (float)((double)data["flareStrength"]);
						RenderSettings.fog = (bool)data["fog"];
						JsonData fogColorData = data["fogColor"];
						Color fogColor = new Color();
						fogColor.r = (float)((double)fogColorData["r"]);
						fogColor.g = (float)((double)fogColorData["g"]);
						fogColor.b = (float)((double)fogColorData["b"]);
						fogColor.a = (float)((double)fogColorData["a"]);
						RenderSettings.fogColor = fogColor;
						RenderSettings.fogDensity = (float)((double)data["fogDensity"]);
						RenderSettings.fogEndDistance = (float)((double)data["fogEndDistance"]);
						RenderSettings.fogMode = (FogMode)((int)data["fogMode"]);
						RenderSettings.fogStartDistance = (float)((double)data["fogStartDistance"]);
						RenderSettings.haloStrength = (float)((double)data["haloStrength"]);

						}

				if(IsCity) {
					if(mMapsDependenciesBundle != null) {
						mMapsDependenciesBundle.Unload(false);
						mMapsDependenciesBundle = null;
					}
				}
						
				System.GC.Collect();
				yield return new WaitForSeconds(0.1f);
				Debug.Log("Start Switch Scene to: " + mLoadLevel);


				string allDepPath = pathPrefix + "AllDependencies.assets";
				if(mAllDependenciesBundle == null) {
					WWW allWWW = new WWW(allDepPath);
					yield return allWWW;
					mAllDependenciesBundle = allWWW.assetBundle;
				}

						if(IsCity) {
							//city has no additional dependencies currently
						} else {
							if(mMapsDependenciesBundle == null) {
								string allMapDepPath = pathPrefix + "AllMapDependencies.assets";
								WWW allMapWWW = new WWW(allMapDepPath);
								yield return allMapWWW;
								mMapsDependenciesBundle = allMapWWW.assetBundle;
							}
						}

				string scenePath = pathPrefix + mLoadLevel + ".prefab.assets";

				Debug.Log("scenePath:  "+scenePath);

				WWW www = new WWW(scenePath);
				yield return www;

				Object	prefab = www.assetBundle.Load(mLoadLevel);
				Debug.Log("prefab: " + prefab.name);

				needChangeFov = false;
				loadingCamera.SetActive(false);
				Destroy(loadingSeaMap);

				GameObject rootObj = Instantiate(prefab) as GameObject;
				mCurRootObjName = rootObj.name;

				if(mCurRootObjName != mLoadLevel && mCurRootObjName != mLoadLevel + "(Clone)") {
					Debug.LogError("root obj name must be same with load level name  " + mCurRootObjName + "  " + mLoadLevel);
				}

				www.assetBundle.Unload(false);

				System.GC.Collect();

				is_done = true;
				IsLoading = false;

				yield return null;
				yield break;
			}
		}
		
					while(mLoadLevel == "Game_04_Map" && !isLoadingDataDone) {
						yield return new WaitForEndOfFrame();
					}
					while(mLoadLevel == "FTE01" && !isLoadingDataDone) {
						yield return new WaitForEndOfFrame();
					}

		UnityEngine.Application.LoadLevel(mLoadLevel);
		if(mLoadLevel == "Game_04_Map") {
			CSBuildingMgr.buildingList.Clear ();
		}
		is_done = true;
		IsLoading = false;
		OnLoadingEnd ();
		#endif
		
		yield return null;
		}
	}

	void OnGUI()
	{

	}

	private void Update() {
		if (needChangeFov) {
			curFovTime += Time.deltaTime;
			float t = curFovTime / fovChangeTime;
			t = Mathf.Clamp(t, 0, 1);
			t = Mathf.Sqrt(Mathf.Sqrt(t));
			if(!IsMap)
				t = 1 - t;
			curfov = fovMin + (fovMax - fovMin) * t;
			Camera.main.fieldOfView = curfov;
		}
	}

	void DrawAnimation()
	{
		GUI.Label(new Rect(0, Screen.height / 2, Screen.width, 60), "LOADING - " + progress + "%");
	}
}
