using System;
using UnityEngine;

/// <summary>
/// A torpedo of the "torpedo" pool, launched like a Missile.
/// </summary>
public class Torpedo : MonoBehaviour
{
	public void Init(Vector3 start, Transform target, float speed, int damage)
	{
		throw new NotImplementedException();
	}
}
