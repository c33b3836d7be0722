using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools of prefab copies: Spawn gives a copy from the pool of that name, Despawn gives it back, now or
/// after a delay.
/// </summary>
public static class PoolManager
{
	public static GameObject Spawn(string poolName)
	{
		throw new NotImplementedException();
	}

	public static void Despawn(GameObject obj)
	{
		throw new NotImplementedException();
	}

	public static void Despawn(GameObject obj, float delay)
	{
		throw new NotImplementedException();
	}

	public static IEnumerable<GameObject> GetObjects()
	{
		throw new NotImplementedException();
	}
}
