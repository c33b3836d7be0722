using System;
using UnityEngine;

/// <summary>
/// Static helpers of the game: vectors, 2D (Flash) coordinates, hierarchy searches and the server clock.
/// </summary>
public static class GameUtils
{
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
		throw new NotImplementedException();
	}

	public static int TransTo2DFlashY(int y)
	{
		throw new NotImplementedException();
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
		throw new NotImplementedException();
	}

	public static Transform TraverseFindChildObjByName(Transform root, string name)
	{
		throw new NotImplementedException();
	}

	public static void ReplaceMaterial(Transform root, Material oldMat, Material newMat)
	{
		throw new NotImplementedException();
	}

	public static void ChangeLayersRecursively(Transform root, string layerName)
	{
		Common.TraverseSetLayer(root.gameObject, LayerMask.NameToLayer(layerName));
	}

	public static void ChangeShadowRecursively(Transform root, bool shadow)
	{
		foreach (Renderer r in root.GetComponentsInChildren<Renderer>(true))
		{
			r.castShadows = shadow;
			r.receiveShadows = shadow;
		}
	}

	public static void SetServerTime(double time)
	{
		throw new NotImplementedException();
	}

	public static double GetServerTime()
	{
		throw new NotImplementedException();
	}
}
