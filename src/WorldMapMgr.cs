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
	private Dictionary<string, ForDemoFakeBase> m_points = new Dictionary<string, ForDemoFakeBase>();
	private HashSet<string> m_updated = new HashSet<string>();
	private Dictionary<long, Troop> m_troops = new Dictionary<long, Troop>();
	private bool m_troopsHidden;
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
		// Fields: id, kind (pool name), x, y, player, battle, union, level, owner, name, side, then for a headquarters
		// burn, smoke, shield and anti-scout end times and the defence-gun level.
		ForDemoFakeBase point;
		Vector2 coord = new Vector2(float.Parse(fields[2]), float.Parse(fields[3]));
		bool moved = m_points.TryGetValue(id, out point) && point is ForDemoFakeHeadQuaters && point.c_pos != coord;
		if (moved)
		{
			m_points.Remove(id);
			MoveAway(point);
			PlayAt("CityTransUp", coord);
		}
		else if (point != null)
		{
			m_updated.Add(id);
			SetPointInfo(point, fields);
			return;
		}
		GameObject go = PoolManager.Spawn(fields[1]);
		point = go.GetComponent<ForDemoFakeBase>();
		m_points[id] = point;
		m_updated.Add(id);
		go.BroadcastMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);
		SetPointInfo(point, fields);
		if (moved)
		{
			GameObject dive = (GameObject)UnityEngine.Object.Instantiate(SeaMapConfig.GetInstance().cityDivePrefab);
			dive.GetComponent<CityDive>().StartUp(go.transform.position, (GameObject)UnityEngine.Object.Instantiate(point.mesh), point);
		}
	}

	public void UpdateOceanPointsEnd(int count)
	{
		foreach (string id in new List<string>(m_points.Keys))
		{
			if (!m_updated.Contains(id))
				DestroyPoint(m_points[id].gameObject);
		}
		UseCachedOceanPoints(count);
	}

	public void UseCachedOceanPoints(int count)
	{
		m_updated.Clear();
		OnOceanTileArrived();
	}

	public void ResetMapInfo(int unused, string[] fields)
	{
		foreach (ForDemoFakeBase point in new List<ForDemoFakeBase>(m_points.Values))
			DestroyPoint(point.gameObject);
		foreach (long id in new List<long>(m_troops.Keys))
			RemoveTroopByID(id);
		RemoveAllIconWar();
	}

	public void OnOceanPointAdded(int unused, string[] fields)
	{
		UpdateOceanPoint(fields[0], fields);
	}

	public void OnOceanPointDeleted(int unused, string[] fields)
	{
		ForDemoFakeBase point;
		if (m_points.TryGetValue(fields[0], out point))
			DestroyPoint(point.gameObject);
	}

	public void OnOceanPointChanged(int unused, string[] fields)
	{
		UpdateOceanPoint(fields[0], fields);
	}

	public void OnCityNameChanged(int unused, string[] fields)
	{
		ForDemoFakeBase point;
		if (m_points.TryGetValue(fields[0], out point))
			point.GetComponentInChildren<TextMesh>().text = fields[1];
	}

	public void OnCityLevelChanged(int unused, string[] fields)
	{
		ForDemoFakeBase point;
		if (m_points.TryGetValue(fields[0], out point))
			SetLevel(point, int.Parse(fields[1]));
	}

	public void OnTroopBegin(int unused, string[] fields)
	{
		// The same fields as UpdateTroops.
		AddNewTroop(long.Parse(fields[0]), new Vector2(int.Parse(fields[1]), int.Parse(fields[2])), new Vector2(int.Parse(fields[3]), int.Parse(fields[4])), float.Parse(fields[5]), float.Parse(fields[6]), int.Parse(fields[7]), int.Parse(fields[8]), float.Parse(fields[9]), int.Parse(fields[10]));
	}

	public void OnBattleNotify(int unused, string[] fields)
	{
		// Fields: id, battle, side.
		ForDemoFakeBase point;
		if (!m_points.TryGetValue(fields[0], out point))
			return;
		point.battleID = long.Parse(fields[1]);
		SetSide(point, int.Parse(fields[2]));
	}

	public void OnGridViewContentChanged(float time)
	{
		// A new view's points follow, closed by UpdateOceanPointsEnd.
		m_updated.Clear();
	}

	public void UpdateTroopPop(long troopId)
	{
		Troop troop;
		if (!m_troops.TryGetValue(troopId, out troop))
			return;
		Vector2 coordinate = WorldMapConfig.PosToCoordinate(troop.transform.position.x, troop.transform.position.z);
		ProcessMoveToTroop(coordinate, coordinate);
	}

	public void AddNewTroop(long troopId, Vector2 from, Vector2 to, float startTime, float endTime, int a, int b, float c, int d)
	{
		RemoveTroopByID(troopId);
		Troop troop = PoolManager.Spawn("Troop").GetComponent<Troop>();
		troop.StartMarch(troopId, from, to, startTime, endTime);
		troop.gameObject.SetActive(!m_troopsHidden);
		m_troops[troopId] = troop;
	}

	public void RemoveTroopByID(long troopId)
	{
		Troop troop;
		if (!m_troops.TryGetValue(troopId, out troop))
			return;
		m_troops.Remove(troopId);
		PoolManager.Despawn(troop.gameObject);
	}

	public void RemoveAllIconWar()
	{
		foreach (List<ForDemoFakeBase> list in new[] { m_allIconWarPointFriendly, m_allIconWarPointEnemy, m_allIconWarThird })
		{
			foreach (ForDemoFakeBase point in list)
				LuaMessageMgr.SendMessage("RemoveIconWar", ((int)point.c_pos.x * 10000 + (int)point.c_pos.y).ToString());
			list.Clear();
		}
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
	/// Flies the camera to where a troop marching from one coordinate to another now is (to the first coordinate when
	/// there is none); on arrival the troop there is selected.
	/// </summary>
	public void ProcessMoveToTroop(Vector2 from, Vector2 to)
	{
		Vector2 at = from;
		foreach (Troop troop in m_troops.Values)
		{
			if (troop.m_from == from && troop.m_to == to)
				at = WorldMapConfig.PosToCoordinate(troop.transform.position.x, troop.transform.position.z);
		}
		CameraControlWorld cam = GameObject.Find("CameraGroup").GetComponent<CameraControlWorld>();
		cam.m_popTroopInfo = true;
		cam.m_popTroopPos = at;
		cam.MoveToMyCity(at);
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
	/// A tap on the tile of a troop selects it: the Lua layer hears "SelectTroop" with the troop's id.
	/// </summary>
	public bool ProcessSelectTroop(Vector2 coordinate)
	{
		foreach (Troop troop in UnityEngine.Object.FindObjectsOfType<Troop>())
		{
			Vector3 p = troop.transform.position;
			if (WorldMapConfig.PosToCoordinate(p.x, p.z) == coordinate)
			{
				LuaMessageMgr.SendMessage("SelectTroop", troop.m_id.ToString());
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
		foreach (ForDemoFakeBase point in m_points.Values)
		{
			Transform trans = point.transform.Find("Base");
			if (point.c_pos == pos && trans != null && trans.GetComponent<Base>() != null)
			{
				trans.GetComponent<Base>().SetWorldmapBattlePos();
				trans.GetComponent<Base>().m_worldmapBattle.SetActive(true);
			}
		}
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
		ShowTroops(false);
	}

	public void ShowAllTroops()
	{
		ShowTroops(true);
	}

	public void HideAllText()
	{
		foreach (ForDemoFakeBase point in fordemo)
			point.HideText();
	}

	public void ShowAllText()
	{
		foreach (ForDemoFakeBase point in fordemo)
			point.ShowText();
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
		ForDemoFakeBase point = pointRoot.GetComponent<ForDemoFakeBase>();
		foreach (KeyValuePair<string, ForDemoFakeBase> pair in m_points)
		{
			if (pair.Value == point)
			{
				m_points.Remove(pair.Key);
				break;
			}
		}
		if (point != null && point.IsSpawned)
			pointRoot.BroadcastMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);
		PoolManager.Despawn(pointRoot);
	}

	private void SetPointInfo(ForDemoFakeBase point, string[] fields)
	{
		point.c_pos = new Vector2(float.Parse(fields[2]), float.Parse(fields[3]));
		Vector2 pos = WorldMapConfig.CoordinateToPos(point.c_pos);
		point.transform.position = new Vector3(pos.x, 0, pos.y);
		point.playerID = long.Parse(fields[4]);
		point.battleID = long.Parse(fields[5]);
		point.unionID = long.Parse(fields[6]);
		point.owner = int.Parse(fields[8]);
		point.GetComponentInChildren<TextMesh>().text = fields[9];
		SetLevel(point, int.Parse(fields[7]));
		SetSide(point, int.Parse(fields[10]));
		ForDemoFakeHeadQuaters hq = point as ForDemoFakeHeadQuaters;
		if (hq == null)
			return;
		hq.burnEndTime = double.Parse(fields[11]);
		hq.smokeEndTime = double.Parse(fields[12]);
		hq.shieldEndTime = double.Parse(fields[13]);
		hq.antiScoutEndTime = double.Parse(fields[14]);
		hq.SetDefenceGun(int.Parse(fields[15]));
		hq.ShowMapFlag(hq.owner == ConstLoader.SA_WorldPointOwner["Enemy"] ? hq.enemyFlag : hq.friendlyFlag, null);
	}

	private void SetLevel(ForDemoFakeBase point, int level)
	{
		if (point is ForDemoFakeHeadQuaters)
			((ForDemoFakeHeadQuaters)point).cityLevel = level;
		else if (point is ForDemoFakeResources)
			((ForDemoFakeResources)point).resourceLevel = level;
		else if (point is MonsterPoint)
			((MonsterPoint)point).level = level;
		point.SetLevelNumber(level, "Level_Point");
	}

	private void SetSide(ForDemoFakeBase point, int side)
	{
		if (point is ForDemoFakeHeadQuaters)
			((ForDemoFakeHeadQuaters)point).strategySide = side;
		else if (point is FortPoint)
			((FortPoint)point).strategySide = side;
		else if (point is MonsterPoint)
			((MonsterPoint)point).strategySide = side;
		else if (point is ForDemoFakeResources)
		{
			((ForDemoFakeResources)point).strategySide = side;
			((ForDemoFakeResources)point).ShowMapFlagByOnwer();
		}
	}

	// A moved city sinks where it was and plays its move animation, whose end destroys the old point.
	private void MoveAway(ForDemoFakeBase point)
	{
		PlayAt("CityTransDown", point.c_pos);
		CityMoveAnimController move = point.GetComponentInChildren<CityMoveAnimController>();
		move.animation.Play("city_move");
	}

	private void PlayAt(string prefab, Vector2 coord)
	{
		Vector2 pos = WorldMapConfig.CoordinateToPos(coord);
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(TerrainManager.getInstance().GetMapParticlePrefabByName(prefab));
		go.transform.position = new Vector3(pos.x, 0, pos.y);
	}

	private void ShowTroops(bool show)
	{
		m_troopsHidden = !show;
		foreach (Troop troop in m_troops.Values)
			troop.gameObject.SetActive(show);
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
		m_points.Clear();
		m_updated.Clear();
		m_troops.Clear();
	}
}
