using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// 说明[玩家登陆后的基本信息]
/// </summary>
public class RoleMgr {
	public long playerID;
	public int mapType;
	public string name = string.Empty;
	public static RoleMgr CurrentRole = new RoleMgr();
	public int  pos = 2560512;
	public long unionID;

	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// Expects five fields; a bad number throws after earlier fields were already overwritten.
	/// </summary>
	public void UpdateRoleInfo(string[] args)
	{
		long oldPlayerID = playerID;
		playerID = long.Parse(args[0]);
		name = args[1];	
		pos = int.Parse(args[2]);
		int newMapType = int.Parse(args[3]);		
		unionID = long.Parse(args[4]);
				
		// A map change or a new player flags the loader.
		if(mapType != newMapType || oldPlayerID != playerID)
		{
			mapType = newMapType;
			GameObject obj = GameObject.Find("LoadNavMesh(Clone)");
			if(obj!=null)
			{
				LoadNavMesh nm = obj.GetComponent<LoadNavMesh>();
				nm.isRoleDone = true;
			}
		}		
	}
}
