/// <summary>
/// A reference, by id, from one database entry to another of type T.
/// </summary>
public class DatabaseEntryRef<T> where T : DatabaseEntry
{
}
