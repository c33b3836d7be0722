using System.IO;
using UnityEngine;

/// <summary>
/// The resource paths and version that the Lua layer sets at start-up, and loading by resource path.
/// </summary>
public static class CustomResManager
{
	static readonly string[] k_textExtensions = { ".txt", ".json", ".xml", ".bytes" };

	public static string appResPath;
	public static string docResPath;
	public static string obbResPath;
	public static string cacheResPath;
	public static int SVNVersion;
	static bool m_pathInited;

	/// <summary>
	/// From now on Load looks first in the downloaded resources under docResPath.
	/// </summary>
	public static void OnPathInited()
	{
		m_pathInited = true;
	}

	/// <summary>
	/// The resource at a Resources path (no extension): a downloaded text file under docResPath once the paths are
	/// set, else the one built in; null when there is neither.
	/// </summary>
	public static UnityEngine.Object Load(string path)
	{
		if (m_pathInited && !string.IsNullOrEmpty(docResPath))
		{
			foreach (string ext in k_textExtensions)
			{
				string file = Path.Combine(docResPath, path + ext);
				if (File.Exists(file))
				{
					TextAsset asset = new TextAsset(File.ReadAllText(file));
					asset.name = Path.GetFileName(path);
					return asset;
				}
			}
		}
		return Resources.Load(path);
	}
}
