using System;
using UnityEngine;

/// <summary>
/// Marks a pooled copy; the pool raises Spawned when it hands the copy out and Despawned when it takes it back.
/// </summary>
public class PoolObject : MonoBehaviour
{
	public event EventHandler Spawned;
	public event EventHandler Despawned;

	public string m_poolName;
	public bool m_spawned;

	public void RaiseSpawned()
	{
		if (Spawned != null)
			Spawned(this, EventArgs.Empty);
	}

	public void RaiseDespawned()
	{
		if (Despawned != null)
			Despawned(this, EventArgs.Empty);
	}
}
