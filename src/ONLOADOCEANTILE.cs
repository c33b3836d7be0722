/// <summary>
/// Count of the ocean tile views asked of the Lua layer and not yet arrived; INIT is none.
/// </summary>
public enum ONLOADOCEANTILE
{
	INIT = 0,
}
