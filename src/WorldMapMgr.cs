using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps what the Lua layer tells of the world map (ocean points, troops, war icons, flags, the battle at a
/// headquarters) and shows it.
/// </summary>
public class WorldMapMgr
{
	private static WorldMapMgr m_instance;

	public static WorldMapMgr getInstance()
	{
		if (m_instance == null)
			m_instance = new WorldMapMgr();
		return m_instance;
	}

	public BattleObjCreator headquater;
	public bool needResume;
	public bool hideObjectForBattle;
	public bool isFirstInMap;
	public ONLOADOCEANTILE isLoadOceanTile = ONLOADOCEANTILE.INIT;
	public int mapWidth = 1024;
	public int mapHeight = 512;
	public Vector3 updateFlagPointCamPos;

	public List<GameObject> worldNumberPrefs = new List<GameObject>();
	public List<Base> m_allBase = new List<Base>();
	public List<ForDemoFakeBase> fordemo = new List<ForDemoFakeBase>();
	public List<ForDemoFakeBase> m_allFlagPoint = new List<ForDemoFakeBase>();
	public List<ForDemoFakeBase> m_allIconWarPointFriendly = new List<ForDemoFakeBase>();
	public List<ForDemoFakeBase> m_allIconWarPointEnemy = new List<ForDemoFakeBase>();
	public List<ForDemoFakeBase> m_allIconWarThird = new List<ForDemoFakeBase>();

	/// <summary>
	/// The scene of a map type; only type 0 has its own (Game_04_Map), others give string.Empty.
	/// </summary>
	public static string GetMapName(int mapType)
	{
		return mapType == 0 ? "Game_04_Map" : string.Empty;
	}

	public void Update()
	{
		throw new NotImplementedException();
	}

	public void UpdateOceanPoint(string id, string[] fields)
	{
		throw new NotImplementedException();
	}

	public void UpdateOceanPointsEnd(int count)
	{
		throw new NotImplementedException();
	}

	public void UseCachedOceanPoints(int count)
	{
		throw new NotImplementedException();
	}

	public void ResetMapInfo(int unused, string[] fields)
	{
		throw new NotImplementedException();
	}

	public void OnOceanPointAdded(int unused, string[] fields)
	{
		throw new NotImplementedException();
	}

	public void OnOceanPointDeleted(int unused, string[] fields)
	{
		throw new NotImplementedException();
	}

	public void OnOceanPointChanged(int unused, string[] fields)
	{
		throw new NotImplementedException();
	}

	public void OnCityNameChanged(int unused, string[] fields)
	{
		throw new NotImplementedException();
	}

	public void OnCityLevelChanged(int unused, string[] fields)
	{
		throw new NotImplementedException();
	}

	public void OnTroopBegin(int unused, string[] fields)
	{
		throw new NotImplementedException();
	}

	public void OnBattleNotify(int unused, string[] fields)
	{
		throw new NotImplementedException();
	}

	public void OnGridViewContentChanged(float time)
	{
		throw new NotImplementedException();
	}

	public void UpdateTroopPop(long troopId)
	{
		throw new NotImplementedException();
	}

	public void AddNewTroop(long troopId, Vector2 from, Vector2 to, float startTime, float endTime, int a, int b, float c, int d)
	{
		throw new NotImplementedException();
	}

	public void RemoveTroopByID(long troopId)
	{
		throw new NotImplementedException();
	}

	public void RemoveAllIconWar()
	{
		throw new NotImplementedException();
	}

	public void UpdateIconWarPos()
	{
		throw new NotImplementedException();
	}

	public void ProcessMoveToTroop(Vector2 from, Vector2 to)
	{
		throw new NotImplementedException();
	}

	public void ProcessFocusOnTroop(Vector2 pos)
	{
		throw new NotImplementedException();
	}

	public bool ProcessSelectPointFlag(Vector2 screenPos)
	{
		throw new NotImplementedException();
	}

	public bool ProcessSelectTroop(Vector2 coordinate)
	{
		throw new NotImplementedException();
	}

	public bool IsKVEBossArea(int key, out int anchorKey)
	{
		throw new NotImplementedException();
	}

	public void SetBattlePos(Vector2 pos)
	{
		throw new NotImplementedException();
	}

	public void SetCameraTrans()
	{
		throw new NotImplementedException();
	}

	public void HideAllTroops()
	{
		foreach (Troop t in UnityEngine.Object.FindObjectsOfType(typeof(Troop)))
			Common.SetObjectVisible(t.transform, false);
	}

	public void ShowAllTroops()
	{
		foreach (Troop t in UnityEngine.Object.FindObjectsOfType(typeof(Troop)))
			Common.SetObjectVisible(t.transform, true);
	}

	public void HideAllText()
	{
		foreach (ForDemoFakeBase b in fordemo)
			b.HideText();
	}

	public void ShowAllText()
	{
		foreach (ForDemoFakeBase b in fordemo)
			b.ShowText();
	}

	/// <summary>
	/// The map's points read the flag each frame and hide their parts during a battle (pointRoot holds it).
	/// </summary>
	public void HideObjForBattle(bool hide, GameObject pointRoot = null)
	{
		hideObjectForBattle = hide;
	}

	public void DestroyPoint(GameObject pointRoot)
	{
		PoolManager.Despawn(pointRoot);
	}

	/// <summary>
	/// Forgets what belonged to the map scene that is going away.
	/// </summary>
	public void OnMapUnload()
	{
		headquater = null;
		needResume = false;
		hideObjectForBattle = false;
		isLoadOceanTile = ONLOADOCEANTILE.INIT;
		m_allBase.Clear();
		fordemo.Clear();
		m_allFlagPoint.Clear();
		m_allIconWarPointFriendly.Clear();
		m_allIconWarPointEnemy.Clear();
		m_allIconWarThird.Clear();
	}
}
