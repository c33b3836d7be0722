using System.Xml.Serialization;

/// <summary>
/// A reference, by id, from one database entry to another of type T.
/// </summary>
public class DatabaseEntryRef<T> where T : DatabaseEntry
{
	[XmlText]
	public string ID;

	/// <summary>
	/// The entry of that id in the database, null when absent.
	/// </summary>
	public T Entry
	{
		get
		{
			foreach (T entry in Database.Instance.GetEntries<T>())
			{
				if (entry.DatabaseID == ID)
					return entry;
			}
			return null;
		}
	}
}
