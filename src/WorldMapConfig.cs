using System;
using UnityEngine;

/// <summary>
/// The world map's geometry: coordinates and world positions, grid views, tile keys and the map limits.
/// Coordinate x runs along world (1,0,1) and y along (1,0,-1); the map centre (256, 512) lies at the world origin.
/// </summary>
public static class WorldMapConfig
{
	public static Transform mainCamera;

	public static int xLimitMin;
	public static int xLimitMax = 512;
	public static int yLimitMin;
	public static int yLimitMax = 1024;

	public static int IslandTypeCount;
	public static int ReefTypeCount;
	// A grid view is the block of coordinates the Lua layer sends at once.
	public static float GridWidth = 32;
	public static float GridHeight = 32;

	// World distance along x and along z of one coordinate step.
	private const float k_step = 0.05f;
	private const float k_centerX = 256;
	private const float k_centerY = 512;

	/// <summary>
	/// The camera's view centre is kept within 0..a in x and 0..b in y.
	/// </summary>
	public static void SetMapLimit(int a, int b)
	{
		xLimitMin = 0;
		xLimitMax = a;
		yLimitMin = 0;
		yLimitMax = b;
	}

	/// <summary>
	/// The coordinate of the tile under the world point (x, z), e.g. (0.1, 0) gives (257, 513).
	/// </summary>
	public static Vector2 PosToCoordinate(float x, float z)
	{
		return new Vector2(Mathf.Round(k_centerX + (x + z) / (2 * k_step)), Mathf.Round(k_centerY + (x - z) / (2 * k_step)));
	}

	public static Vector2 PosToCoordinate(Vector2 pos)
	{
		return PosToCoordinate(pos.x, pos.y);
	}

	/// <summary>
	/// The world (x, z) of a tile's centre.
	/// </summary>
	public static Vector2 CoordinateToPos(Vector2 coordinate)
	{
		float dx = (coordinate.x - k_centerX) * k_step;
		float dy = (coordinate.y - k_centerY) * k_step;
		return new Vector2(dx + dy, dx - dy);
	}

	public static Vector2 CalcTileCenterPoint(float x, float z)
	{
		return CoordinateToPos(PosToCoordinate(x, z));
	}

	/// <summary>
	/// The centre coordinate of the grid view that holds the coordinate.
	/// </summary>
	public static Vector2 CalcGridViewCenter(Vector2 coordinate)
	{
		return new Vector2((Mathf.Floor(coordinate.x / GridWidth) + 0.5f) * GridWidth, (Mathf.Floor(coordinate.y / GridHeight) + 0.5f) * GridHeight);
	}

	/// <summary>
	/// Packs a coordinate as role positions are packed: x * 10000 + y.
	/// </summary>
	public static void GenMapKey(int x, int y, out int key)
	{
		key = x * 10000 + y;
	}

	/// <summary>
	/// The point on the y = 0 sea plane under the centre of the main camera's view.
	/// </summary>
	public static Vector3 CalcSeaLevelPos()
	{
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
		float dis = -ray.origin.y / ray.direction.y;
		return new Vector3(ray.origin.x + ray.direction.x * dis, 0, ray.origin.z + ray.direction.z * dis);
	}
}
