using System;
using UnityEngine;

/// <summary>
/// Static helpers of the game: vectors, 2D (Flash) coordinates, hierarchy searches and the server clock.
/// </summary>
public static class GameUtils
{
	// The Flash stage that the 2D layer draws on.
	private const int k_flashWidth = 960;
	private const int k_flashHeight = 640;
	private static double s_serverTime;
	private static float s_serverTimeAt;

	public static Vector3 GetVector3NoHeight(Vector3 v)
	{
		return new Vector3(v.x, 0, v.z);
	}

	public static Vector3 GetVector3AssinHeight(Vector3 v, float y)
	{
		return new Vector3(v.x, y, v.z);
	}

	public static float CalcRotateAngleBetween(Vector3 from, Vector3 to)
	{
		throw new NotImplementedException();
	}

	public static int TransTo2DFlashX(int x)
	{
		return x * k_flashWidth / Screen.width;
	}

	public static int TransTo2DFlashY(int y)
	{
		return (Screen.height - y) * k_flashHeight / Screen.height;
	}

	public static float TransFlashXToScreen(float x)
	{
		throw new NotImplementedException();
	}

	public static float TransFlashYToScreen(float y)
	{
		throw new NotImplementedException();
	}

	public static void SetVisible(GameObject go, bool visible)
	{
		throw new NotImplementedException();
	}

	public static Transform TraverseFindChildObj(Transform root, string name)
	{
		foreach (Transform child in root)
		{
			Transform found = child.name == name ? child : TraverseFindChildObj(child, name);
			if (found != null)
				return found;
		}
		return null;
	}

	public static Transform TraverseFindChildObjByName(Transform root, string name)
	{
		return root.name == name ? root : TraverseFindChildObj(root, name);
	}

	public static void ReplaceMaterial(Transform root, Material oldMat, Material newMat)
	{
		foreach (Renderer r in root.GetComponentsInChildren<Renderer>(true))
		{
			if (r.sharedMaterial == oldMat)
				r.sharedMaterial = newMat;
		}
	}

	public static void ChangeLayersRecursively(Transform root, string layerName)
	{
		throw new NotImplementedException();
	}

	public static void ChangeShadowRecursively(Transform root, bool shadow)
	{
		throw new NotImplementedException();
	}

	public static void SetServerTime(double time)
	{
		s_serverTime = time;
		s_serverTimeAt = Time.time;
	}

	public static double GetServerTime()
	{
		return s_serverTime + (Time.time - s_serverTimeAt);
	}
}
