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

	/// <summary>
	/// Starts or stops the animations of every building model of that type.
	/// </summary>
	public static void StartAnimation(bool start, int type)
	{
		if (!buildingList.ContainsKey(type))
			return;
		foreach (GameObject building in buildingList[type])
		{
			if (building == null)
				continue;
			foreach (Animation anim in building.GetComponentsInChildren<Animation>())
			{
				if (start)
					anim.Play();
				else
					anim.Stop();
			}
		}
	}
}
