using System;
using UnityEngine;

/// <summary>
/// Shared helpers of the 3D layer and the switches that the Lua layer and the cameras share.
/// </summary>
public static class Common
{
	public static bool g_b3DTouch = true;

	public const float k_minCityFov = 20.0f;
	public const float k_maxCityFov = 46.0f;

	/// <summary>
	/// The LuaMono on go that runs the script class of that name, or null.
	/// </summary>
	public static LuaMono GetLuaMonoComp(GameObject go, string scriptName)
	{
		foreach (LuaMono mono in go.GetComponents<LuaMono>())
		{
			if (mono.m_scriptName == scriptName)
				return mono;
		}
		return null;
	}

	public static void SetObjectVisible(Transform root, bool visible)
	{
		GameUtils.SetVisible(root.gameObject, visible);
	}

	public static void TraverseSetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
			TraverseSetLayer(child.gameObject, layer);
	}

	/// <summary>
	/// The box, in matrix's space, that holds the eight corners of bounds taken through matrix.
	/// </summary>
	public static Bounds TransformBounds(Bounds bounds, Matrix4x4 matrix)
	{
		Bounds result = new Bounds(matrix.MultiplyPoint(bounds.min), Vector3.zero);
		for (int i = 0; i < 8; i++)
		{
			Vector3 corner = new Vector3((i & 1) == 0 ? bounds.min.x : bounds.max.x, (i & 2) == 0 ? bounds.min.y : bounds.max.y, (i & 4) == 0 ? bounds.min.z : bounds.max.z);
			result.Encapsulate(matrix.MultiplyPoint(corner));
		}
		return result;
	}
}
