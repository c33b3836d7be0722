/// <summary>
/// Debug switches.
/// </summary>
public static class DebugTest
{
	public static bool k_disableCitySwitch;
}
