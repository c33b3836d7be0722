using System;

namespace Prj303.MapEx
{
	/// <summary>
	/// Pings the game's server addresses and tells the Lua layer the best one.
	/// </summary>
	public static class NetMgr
	{
		public static void StartPing(string addresses)
		{
			throw new NotImplementedException();
		}

		public static void LuaOnGetBestIP()
		{
			throw new NotImplementedException();
		}
	}
}
