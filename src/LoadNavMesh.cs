using System;
using UnityEngine;

/// <summary>
/// The loader on the boot prefab "_GameObject/LoadNavMesh", kept across loads: it starts when told (isBegin),
/// waits for the role, takes the tutorial branch (isFTE), loads the hero prefabs, and tells Loading that the
/// data is loaded.
/// </summary>
public class LoadNavMesh : MonoBehaviour
{
	public bool isBegin;
	public bool isFTE;
	public bool isRoleDone;

	public void LoadHeroPrefabs(int type)
	{
		throw new NotImplementedException();
	}
}
