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
	// Tile key of each tile a KVE boss covers, to the key of the boss's own (anchor) tile.
	public Dictionary<int, int> m_kveBossArea = new Dictionary<int, int>();

	/// <summary>
	/// The scene of a map type; only type 0 has its own (Game_04_Map), others give string.Empty.
	/// </summary>
	public static string GetMapName(int mapType)
	{
		return mapType == 0 ? "Game_04_Map" : string.Empty;
	}

	/// <summary>
	/// Each frame: once the camera has moved (or a flag was added), the map flags are laid out again for the view.
	/// </summary>
	public void Update()
	{
		Camera cam = Camera.main;
		if (cam == null || m_allFlagPoint.Count == 0 || cam.transform.position == updateFlagPointCamPos)
			return;
		updateFlagPointCamPos = cam.transform.position;
		Matrix4x4 matVP = cam.projectionMatrix * cam.worldToCameraMatrix;
		Matrix4x4 matInv = matVP.inverse;
		foreach (ForDemoFakeBase point in m_allFlagPoint)
			point.UpdateMapFlag(matVP, matInv, cam);
	}

	/// <summary>
	/// A requested tile view has arrived, so one fewer load is outstanding.
	/// </summary>
	private void OnOceanTileArrived()
	{
		if (isLoadOceanTile > ONLOADOCEANTILE.INIT)
			isLoadOceanTile--;
	}

	public void UpdateOceanPoint(string id, string[] fields)
	{
		throw new NotImplementedException();
	}

	public void UpdateOceanPointsEnd(int count)
	{
		OnOceanTileArrived();
	}

	public void UseCachedOceanPoints(int count)
	{
		OnOceanTileArrived();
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

	/// <summary>
	/// Tells the Lua layer where each shown war icon now is in the view: key, viewport x, viewport y.
	/// </summary>
	public void UpdateIconWarPos()
	{
		if (Camera.main == null)
			return;
		foreach (List<ForDemoFakeBase> list in new[] { m_allIconWarPointFriendly, m_allIconWarPointEnemy, m_allIconWarThird })
		{
			foreach (ForDemoFakeBase point in list)
			{
				point.UpdateMapFlagPos();
				Vector3 view = Camera.main.WorldToViewportPoint(point.mapFlagPoint.position);
				int key = (int)point.c_pos.x * 10000 + (int)point.c_pos.y;
				LuaMessageMgr.SendMessage("UpdateIconWarPos", key.ToString() + "\x01" + view.x.ToString() + "\x01" + view.y.ToString());
			}
		}
	}

	/// <summary>
	/// Flies the camera to a troop marching from one coordinate to another; on arrival the troop there is selected.
	/// </summary>
	public void ProcessMoveToTroop(Vector2 from, Vector2 to)
	{
		CameraControlWorld cam = GameObject.Find("CameraGroup").GetComponent<CameraControlWorld>();
		cam.m_popTroopInfo = true;
		cam.m_popTroopPos = from;
		cam.MoveToMyCity(from);
	}

	public void ProcessFocusOnTroop(Vector2 pos)
	{
		ProcessSelectTroop(pos);
	}

	/// <summary>
	/// A tap on a shown map flag (inside its screen rectangle) clicks that flag.
	/// </summary>
	public bool ProcessSelectPointFlag(Vector2 screenPos)
	{
		foreach (ForDemoFakeBase point in m_allFlagPoint)
		{
			if (point.CanFlagBeClicked && point.flagBounds.Contains(new Vector3(screenPos.x, screenPos.y, 0)))
			{
				point.OnMapFlagClicked();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A tap on the tile of a troop selects it: the Lua layer hears "SelectTroop" with the troop's name.
	/// </summary>
	public bool ProcessSelectTroop(Vector2 coordinate)
	{
		foreach (Troop troop in UnityEngine.Object.FindObjectsOfType<Troop>())
		{
			Vector3 p = troop.transform.position;
			if (WorldMapConfig.PosToCoordinate(p.x, p.z) == coordinate)
			{
				LuaMessageMgr.SendMessage("SelectTroop", troop.name);
				return true;
			}
		}
		return false;
	}

	public bool IsKVEBossArea(int key, out int anchorKey)
	{
		return m_kveBossArea.TryGetValue(key, out anchorKey);
	}

	public void SetBattlePos(Vector2 pos)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Puts the map camera back in the map view, at its low point, with no transition running.
	/// </summary>
	public void SetCameraTrans()
	{
		CameraTypeTransWorld trans = GameObject.Find("CameraGroup").GetComponent<CameraTypeTransWorld>();
		trans.m_TypeNow = 1;
		trans.m_t = 0f;
		trans.isTrans_ing = false;
		Camera.main.transform.position = trans.CameraLow.position;
		Camera.main.transform.rotation = trans.CameraLow.rotation;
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
