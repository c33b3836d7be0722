using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The asset database: the entries read from XML by DatabaseEntryFactory, and the prefabs loaded by category.
/// </summary>
public class Database
{
	private static Database m_instance;

	private List<DatabaseEntry> m_entries = new List<DatabaseEntry>();
	// Prefabs held per category (the id of the asset bundle entry that lists them).
	public Dictionary<string, Object[]> m_prefabs = new Dictionary<string, Object[]>();

	public static Database Instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new Database();
			return m_instance;
		}
	}

	public T[] GetEntries<T>() where T : DatabaseEntry
	{
		List<T> list = new List<T>();
		foreach (DatabaseEntry entry in m_entries)
		{
			if (entry is T)
				list.Add((T)entry);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Drops the prefabs loaded for category and unloads the assets that nothing uses any more.
	/// </summary>
	public void UnLoadPrefabs(string category)
	{
		m_prefabs.Remove(category);
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// list: the downloaded files (separated by char 1) under the documents folder; each holds a root element whose
	/// children are entries named by their type. An entry replaces the one of the same id.
	/// </summary>
	public void SetDlcFileList(string list)
	{
		foreach (string file in list.Split('\x01'))
		{
			using (XmlReader reader = XmlReader.Create(Path.Combine(CustomResManager.docResPath, file)))
			{
				reader.MoveToContent();
				while (reader.Read())
				{
					if (reader.NodeType != XmlNodeType.Element)
						continue;
					string type = reader.LocalName;
					using (XmlReader entryReader = reader.ReadSubtree())
					{
						DatabaseEntry entry = DatabaseEntryFactory.Create(type, entryReader);
						if (entry != null)
						{
							m_entries.RemoveAll(e => e.DatabaseID == entry.DatabaseID);
							m_entries.Add(entry);
						}
					}
				}
			}
		}
	}
}
