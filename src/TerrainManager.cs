using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the world map's islands and reefs around the view centre from the map data, and gives the map's
/// prefabs by name (map resources, PvE, battle, particle, troop, FTE).
/// </summary>
public class TerrainManager
{
	private static TerrainManager m_instance;

	public static TerrainManager getInstance()
	{
		if (m_instance == null)
			m_instance = new TerrainManager();
		return m_instance;
	}

	/// <summary>
	/// The map's prefabs lie under this resource folder, one subfolder a kind (Res, Pve, Battle, Particle, Troop,
	/// FTE).
	/// </summary>
	private const string k_prefabRoot = "_GameObject/Battle&Worldmap/";

	public Vector2 dataCenter;
	public List<GameObject> m_clouds = new List<GameObject>();

	public void ShowTerrain(Vector2 worldCenter, Vector2 dataCenter)
	{
		throw new NotImplementedException();
	}

	public void ShowMovingObjs()
	{
		throw new NotImplementedException();
	}

	public Dictionary<int, int> GetCurrentMapStaticType()
	{
		throw new NotImplementedException();
	}

	public GameObject GetMapResPrefabByName(string name)
	{
		return Resources.Load(k_prefabRoot + "Res/" + name) as GameObject;
	}

	public GameObject GetMapPvePrefabByName(string name)
	{
		return Resources.Load(k_prefabRoot + "Pve/" + name) as GameObject;
	}

	public GameObject GetMapBattlePrefabByName(string name)
	{
		return Resources.Load(k_prefabRoot + "Battle/" + name) as GameObject;
	}

	public GameObject GetMapParticlePrefabByName(string name)
	{
		return Resources.Load(k_prefabRoot + "Particle/" + name) as GameObject;
	}

	public GameObject GetMapTroopPrefabByName(string name)
	{
		return Resources.Load(k_prefabRoot + "Troop/" + name) as GameObject;
	}

	public GameObject GetMapFTEPrefabByName(string name)
	{
		return Resources.Load(k_prefabRoot + "FTE/" + name) as GameObject;
	}
}
