/// <summary>
/// State of an ObjectZoom run; stop comes first so that a new ObjectZoom is stopped.
/// </summary>
public enum zoomstate
{
	stop,
	start,
}
