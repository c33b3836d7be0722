using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The loader on the boot prefab "_GameObject/LoadNavMesh", kept across loads: it starts when told (isBegin),
/// waits for the role, takes the tutorial branch (isFTE), loads the hero prefabs, and tells Loading that the
/// data is loaded.
/// </summary>
public class LoadNavMesh : MonoBehaviour
{
	public bool isBegin;
	public bool isFTE;
	public bool isRoleDone;

	void Update()
	{
		// The tutorial map needs no role; the world map needs the role's map type.
		if (isBegin && (isFTE || isRoleDone || RoleMgr.CurrentRole.playerID != 0))
		{
			isRoleDone = false;
			if (!Loading.isLoadingDataDone)
				Debug.Log("LoadNavMesh: data loaded" + (isFTE ? " (tutorial)" : " for map type " + RoleMgr.CurrentRole.mapType));
			Loading.isLoadingDataDone = true;
		}
	}

	/// <summary>
	/// Once the map or tutorial level that Loading loaded has started (not the loader added over a level, nor the
	/// boot on a restart), HeroIconMgr spawns the hero icon's head, so its Start has run before Lua picks a head.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if (Application.loadedLevelName == Loading.mLoadLevel && (Loading.IsMap || Loading.IsTutorialMap))
			HeroIconMgr.getInstance().Init();
	}

	/// <summary>
	/// Loads the hero prefabs, the assets of the database's "hero" AssetBundleInfo from index type on, one a frame,
	/// into the database's "hero" prefabs.
	/// </summary>
	public void LoadHeroPrefabs(int type)
	{
		StartCoroutine(LoadHeroes(type));
	}

	IEnumerator LoadHeroes(int first)
	{
		AssetInfo[] assets = AssetBundleInfo.FindAssetBundleByName("hero").Assets;
		List<Object> heroes = new List<Object>();
		for (int i = first; i < assets.Length; i++)
		{
			Object prefab = Resources.Load(assets[i].Path);
			if (prefab != null)
				heroes.Add(prefab);
			yield return null;
		}
		Database.Instance.m_prefabs["hero"] = heroes.ToArray();
		Debug.Log("LoadNavMesh: " + heroes.Count + " hero prefabs loaded");
	}
}
