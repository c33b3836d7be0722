/// <summary>
/// Direction of an ObjectZoom run.
/// </summary>
public enum zoomdir
{
	zoom_in,
	zoom_out,
	zoom_none,
}
