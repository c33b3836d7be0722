/// <summary>
/// One cell of the ocean tile buffer (CreateOceanTile.mapInfo).
/// </summary>
public struct TileInfo
{
}
