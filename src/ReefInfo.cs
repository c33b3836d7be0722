/// <summary>
/// A reef of the world map data, grouped by key in MapTypeInfo.
/// </summary>
public struct ReefInfo
{
}
