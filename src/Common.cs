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

	public static Bounds TransformBounds(Bounds bounds, Matrix4x4 matrix)
	{
		throw new NotImplementedException();
	}
}
