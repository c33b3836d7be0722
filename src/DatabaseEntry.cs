/// <summary>
/// An entry of the asset database, read from XML; DatabaseID names it.
/// </summary>
public class DatabaseEntry
{
	public string DatabaseID;
}
