using System;
using UnityEngine;

/// <summary>
/// Shakes the camera it is on.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
	public void StartShake()
	{
		throw new NotImplementedException();
	}
}
