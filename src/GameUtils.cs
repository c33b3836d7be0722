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

	/// <summary>
	/// Signed degrees about Y from one direction to the other, seen from above; above 0 is clockwise.
	/// </summary>
	public static float CalcRotateAngleBetween(Vector3 from, Vector3 to)
	{
		return Mathf.DeltaAngle(Mathf.Atan2(from.x, from.z) * Mathf.Rad2Deg, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
	}

	/// <summary>
	/// Screen pixels to the Flash stage, which spans the screen with y going down.
	/// </summary>
	public static int TransTo2DFlashX(int x)
	{
		return x;
	}

	public static int TransTo2DFlashY(int y)
	{
		return Screen.height - y;
	}

	/// <summary>
	/// The Flash stage back to screen pixels.
	/// </summary>
	public static float TransFlashXToScreen(float x)
	{
		return x;
	}

	public static float TransFlashYToScreen(float y)
	{
		return Screen.height - y;
	}

	/// <summary>
	/// Shows or hides every renderer of the object and its children; the object stays active.
	/// </summary>
	public static void SetVisible(GameObject go, bool visible)
	{
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
			r.enabled = visible;
	}

	/// <summary>
	/// The first transform of that name below root, depth first, or null.
	/// </summary>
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

	// The server's clock (seconds) when it was last set, and the game's real time then.
	static double m_serverTime;
	static float m_serverTimeSetAt;

	public static void SetServerTime(double time)
	{
		m_serverTime = time;
		m_serverTimeSetAt = Time.realtimeSinceStartup;
	}

	public static double GetServerTime()
	{
		return m_serverTime + (Time.realtimeSinceStartup - m_serverTimeSetAt);
	}
}
