using System;
using UnityEngine;

/// <summary>
/// The LOD switch of a pooled object.
/// </summary>
public class LodControl : MonoBehaviour
{
	public void SetLodLevel(LodLevel level)
	{
		throw new NotImplementedException();
	}
}
