/*
 * Holds map layout data in public fields: islands, reefs and borders grouped by Vector2 key, a
 * flat reef list, prefab names, an int-to-int lookup, navigation paths, and a size that defaults
 * to 1024 by 512.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapTypeInfo
{
    public Dictionary<Vector2, List<IslandInfo>> Tiles = new Dictionary<Vector2, List<IslandInfo>>();
    public Dictionary<Vector2, List<ReefInfo>> ReefsDic = new Dictionary<Vector2, List<ReefInfo>>();
    public Dictionary<Vector2, List<ReefInfo>> Borders = new Dictionary<Vector2, List<ReefInfo>>();
    public List<ReefInfo> Reefs = new List<ReefInfo>();
    public List<string> PrefabNames = new List<string>();
    public Dictionary<int, int> MapStaticType = new Dictionary<int, int>();
    public List<NavCachedPath> NavCache = new List<NavCachedPath>();
    public int Width = 1024;
    public int Height = 512;
}
