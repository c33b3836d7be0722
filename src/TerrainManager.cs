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
		throw new NotImplementedException();
	}

	public GameObject GetMapPvePrefabByName(string name)
	{
		throw new NotImplementedException();
	}

	public GameObject GetMapBattlePrefabByName(string name)
	{
		throw new NotImplementedException();
	}

	public GameObject GetMapParticlePrefabByName(string name)
	{
		throw new NotImplementedException();
	}

	public GameObject GetMapTroopPrefabByName(string name)
	{
		throw new NotImplementedException();
	}

	public GameObject GetMapFTEPrefabByName(string name)
	{
		throw new NotImplementedException();
	}
}
