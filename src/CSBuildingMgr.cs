using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The C# side of the city's building manager: the building models by type, and the buildings' animation.
/// (The Lua table of the same name is the Lua side.)
/// </summary>
public static class CSBuildingMgr
{
	public static Dictionary<int, List<GameObject>> buildingList = new Dictionary<int, List<GameObject>>();

	public static void StartAnimation(bool start, int type)
	{
		throw new NotImplementedException();
	}
}
