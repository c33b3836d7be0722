using System;
using UnityEngine;

/// <summary>
/// The resource paths and version that the Lua layer sets at start-up, and loading by resource path.
/// </summary>
public static class CustomResManager
{
	public static string appResPath;
	public static string docResPath;
	public static string obbResPath;
	public static string cacheResPath;
	public static int SVNVersion;

	public static void OnPathInited()
	{
		throw new NotImplementedException();
	}

	public static UnityEngine.Object Load(string path)
	{
		throw new NotImplementedException();
	}
}
