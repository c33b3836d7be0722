using UnityEngine;

/// <summary>
/// A reef of the world map data, grouped by key in MapTypeInfo.
/// </summary>
public struct ReefInfo
{
	public int PrefIndex;
	public Vector3 Position;
	public Vector3 Rotation;
	public Vector3 Scale;
}
