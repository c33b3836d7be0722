using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools of prefab copies: Spawn gives a copy from the pool of that name, Despawn gives it back, now or
/// after a delay. The scene registers each pool's prefab with AddPool.
/// </summary>
public static class PoolManager
{
	private static Dictionary<string, GameObject> m_prefabs = new Dictionary<string, GameObject>();
	private static Dictionary<string, List<GameObject>> m_free = new Dictionary<string, List<GameObject>>();
	private static List<GameObject> m_objects = new List<GameObject>();

	public static void AddPool(string poolName, GameObject prefab)
	{
		m_prefabs[poolName] = prefab;
		m_free[poolName] = new List<GameObject>();
	}

	public static GameObject Spawn(string poolName)
	{
		List<GameObject> free = m_free[poolName];
		free.RemoveAll(o => o == null);
		GameObject obj;
		if (free.Count > 0)
		{
			obj = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
		}
		else
		{
			obj = (GameObject)Object.Instantiate(m_prefabs[poolName]);
			obj.name = poolName;
			m_objects.Add(obj);
		}
		obj.SetActive(true);
		PoolObject po = obj.GetComponent<PoolObject>();
		if (po == null)
			po = obj.AddComponent<PoolObject>();
		po.m_poolName = poolName;
		po.m_spawned = true;
		po.RaiseSpawned();
		return obj;
	}

	public static void Despawn(GameObject obj)
	{
		if (obj == null)
			return;
		PoolObject po = obj.GetComponent<PoolObject>();
		if (po == null || !po.m_spawned)
			return;
		po.m_spawned = false;
		po.StopAllCoroutines();
		po.RaiseDespawned();
		obj.SetActive(false);
		m_free[po.m_poolName].Add(obj);
	}

	public static void Despawn(GameObject obj, float delay)
	{
		if (obj == null)
			return;
		PoolObject po = obj.GetComponent<PoolObject>();
		if (po == null || !po.m_spawned)
			return;
		po.StartCoroutine(DespawnLater(obj, delay));
	}

	private static IEnumerator DespawnLater(GameObject obj, float delay)
	{
		yield return new WaitForSeconds(delay);
		Despawn(obj);
	}

	/// <summary>
	/// Every copy that the pools made and that still exists, spawned or not.
	/// </summary>
	public static IEnumerable<GameObject> GetObjects()
	{
		m_objects.RemoveAll(o => o == null);
		return m_objects.ToArray();
	}
}
