using System;
using UnityEngine;

/// <summary>
/// The city water's specular light; forceUpdate applies a change at once.
/// </summary>
public class WaterSpecular : MonoBehaviour
{
	public void forceUpdate()
	{
		throw new NotImplementedException();
	}
}
