using System;

/// <summary>
/// The asset database: the entries read from XML by DatabaseEntryFactory, and the prefabs loaded by category.
/// </summary>
public class Database
{
	private static Database m_instance;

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
		throw new NotImplementedException();
	}

	public void UnLoadPrefabs(string category)
	{
		throw new NotImplementedException();
	}

	public void SetDlcFileList(string list)
	{
		throw new NotImplementedException();
	}
}
