/*
 * Pairs a start and end point with a list of path points.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavCachedPath
{
    public Vector3 Start, End;
    public List<Vector3> Path;
}
