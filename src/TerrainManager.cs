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

	/// <summary>
	/// The binary map data (SWorldMapData) of each map type lies at this resource path plus the type.
	/// </summary>
	private const string k_mapDataPath = "_GameObject/DataConfig/WorldMap_";
	// Grid views shown on each side of the data centre's.
	private const int k_showRange = 1;
	private const int k_cloudCount = 3;
	private const float k_cloudRange = 10f;

	// The world (x, z) of the data centre; clouds farther than their range from it are dropped.
	public Vector2 dataCenter;
	public List<GameObject> m_clouds = new List<GameObject>();

	private MapTypeInfo m_map;
	private int m_mapType = -1;
	private Dictionary<Vector2, GameObject> m_shown = new Dictionary<Vector2, GameObject>();

	/// <summary>
	/// Shows the islands and reefs of the grid views around the data centre coordinate and drops those of the
	/// views farther away.
	/// </summary>
	public void ShowTerrain(Vector2 worldCenter, Vector2 dataCenter)
	{
		this.dataCenter = WorldMapConfig.CoordinateToPos(dataCenter);
		MapTypeInfo map = GetMap();
		List<Vector2> keep = new List<Vector2>();
		for (int gx = -k_showRange; gx <= k_showRange; gx++)
		{
			for (int gy = -k_showRange; gy <= k_showRange; gy++)
			{
				Vector2 key = new Vector2(dataCenter.x + gx * WorldMapConfig.GridWidth, dataCenter.y + gy * WorldMapConfig.GridHeight);
				keep.Add(key);
				GameObject shown;
				if (m_shown.TryGetValue(key, out shown) && shown != null)
					continue;
				m_shown[key] = ShowGridView(map, key);
			}
		}
		foreach (Vector2 key in new List<Vector2>(m_shown.Keys))
		{
			if (!keep.Contains(key))
			{
				if (m_shown[key] != null)
					UnityEngine.Object.Destroy(m_shown[key]);
				m_shown.Remove(key);
			}
		}
		ShowMovingObjs();
	}

	GameObject ShowGridView(MapTypeInfo map, Vector2 key)
	{
		GameObject root = new GameObject("Terrain_" + key.x + "_" + key.y);
		List<IslandInfo> islands;
		if (map.Tiles.TryGetValue(key, out islands))
		{
			foreach (IslandInfo island in islands)
			{
				GameObject go = UnityEngine.Object.Instantiate(Resources.Load(k_prefabRoot + map.PrefabNames[island.PrefIndex])) as GameObject;
				go.transform.position = new Vector3(island.X, 0, island.Y);
				go.transform.localScale = Vector3.one * island.Scale;
				go.transform.parent = root.transform;
			}
		}
		List<ReefInfo> reefs;
		if (map.ReefsDic.TryGetValue(key, out reefs))
		{
			foreach (ReefInfo reef in reefs)
			{
				GameObject go = UnityEngine.Object.Instantiate(Resources.Load(k_prefabRoot + map.PrefabNames[reef.PrefIndex])) as GameObject;
				go.transform.position = reef.Position;
				go.transform.rotation = Quaternion.Euler(reef.Rotation);
				go.transform.localScale = reef.Scale;
				go.transform.parent = root.transform;
			}
		}
		return root;
	}

	/// <summary>
	/// The current map type's data, read once. Positions and scales are stored in hundredths; islands and reefs
	/// are grouped by the grid view that holds them.
	/// </summary>
	MapTypeInfo GetMap()
	{
		if (m_map != null && m_mapType == RoleMgr.CurrentRole.mapType)
			return m_map;
		m_mapType = RoleMgr.CurrentRole.mapType;
		m_map = new MapTypeInfo();
		TextAsset ta = Resources.Load(k_mapDataPath + m_mapType) as TextAsset;
		if (ta == null)
		{
			Debug.LogError("No map data for mapType: " + m_mapType);
			return m_map;
		}
		SWorldMapData data = new MapData().ReadData(ta);
		m_map.Width = data.metaData.w;
		m_map.Height = data.metaData.h;
		m_map.PrefabNames = data.terrain.pref;
		foreach (SMapData cell in data.mapData)
			m_map.MapStaticType[cell.key] = cell.landType;
		foreach (SIsland s in data.terrain.island)
		{
			IslandInfo info = new IslandInfo { PrefIndex = s.i, X = s.x / 100f, Y = s.y / 100f, Scale = s.s / 100f };
			AddTo(m_map.Tiles, GridViewOf(info.X, info.Y), info);
		}
		foreach (SReff r in data.terrain.reff)
		{
			ReefInfo info = new ReefInfo { PrefIndex = r.i, Position = new Vector3(r.x, r.y, r.z) / 100f,
				Rotation = new Vector3(r.rx, r.ry, r.rz), Scale = new Vector3(r.sx, r.sy, r.sz) / 100f };
			m_map.Reefs.Add(info);
			AddTo(m_map.ReefsDic, GridViewOf(info.Position.x, info.Position.z), info);
		}
		return m_map;
	}

	static Vector2 GridViewOf(float x, float z)
	{
		return WorldMapConfig.CalcGridViewCenter(WorldMapConfig.PosToCoordinate(x, z));
	}

	static void AddTo<T>(Dictionary<Vector2, List<T>> dic, Vector2 key, T value)
	{
		if (!dic.ContainsKey(key))
			dic[key] = new List<T>();
		dic[key].Add(value);
	}

	/// <summary>
	/// Keeps k_cloudCount drifting clouds about the data centre.
	/// </summary>
	public void ShowMovingObjs()
	{
		m_clouds.RemoveAll(c => c == null);
		GameObject prefab = GetMapResPrefabByName("Cloud");
		while (prefab != null && m_clouds.Count < k_cloudCount)
		{
			GameObject cloud = UnityEngine.Object.Instantiate(prefab) as GameObject;
			cloud.transform.position = new Vector3(dataCenter.x + Random.Range(-k_cloudRange, k_cloudRange), prefab.transform.position.y,
				dataCenter.y + Random.Range(-k_cloudRange, k_cloudRange));
			m_clouds.Add(cloud);
		}
	}

	/// <summary>
	/// Land type of each tile key of the current map that holds a fixed map object.
	/// </summary>
	public Dictionary<int, int> GetCurrentMapStaticType()
	{
		return GetMap().MapStaticType;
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
