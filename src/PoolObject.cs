using System;
using UnityEngine;

/// <summary>
/// Marks a pooled prefab; the pool raises Spawned when it hands a copy out and Despawned when it takes it back.
/// </summary>
public class PoolObject : MonoBehaviour
{
	public event EventHandler Spawned;
	public event EventHandler Despawned;
}
