using System;
using UnityEngine;

/// <summary>
/// The world map's geometry: coordinates and world positions, grid views, tile keys and the map limits.
/// </summary>
public static class WorldMapConfig
{
	public static Transform mainCamera;

	public static int xLimitMin;
	public static int xLimitMax;
	public static int yLimitMin;
	public static int yLimitMax;

	public static int IslandTypeCount;
	public static int ReefTypeCount;
	public static float GridWidth;
	public static float GridHeight;

	public static void SetMapLimit(int a, int b)
	{
		throw new NotImplementedException();
	}

	public static Vector2 PosToCoordinate(float x, float z)
	{
		return new Vector2(Mathf.Round(x), Mathf.Round(z));
	}

	public static Vector2 PosToCoordinate(Vector2 pos)
	{
		throw new NotImplementedException();
	}

	public static Vector2 CoordinateToPos(Vector2 coordinate)
	{
		return coordinate;
	}

	public static Vector2 CalcTileCenterPoint(float x, float z)
	{
		throw new NotImplementedException();
	}

	public static Vector2 CalcGridViewCenter(Vector2 coordinate)
	{
		throw new NotImplementedException();
	}

	public static void GenMapKey(int x, int y, out int key)
	{
		throw new NotImplementedException();
	}

	public static Vector3 CalcSeaLevelPos()
	{
		throw new NotImplementedException();
	}
}
