using System.Collections.Generic;
using UnityEngine;

namespace Prj303.MapEx
{
	/// <summary>
	/// Pings the game's server addresses and tells the Lua layer the best one.
	/// </summary>
	public static class NetMgr
	{
		static List<Ping> m_pings = new List<Ping>();

		/// <summary>
		/// addresses: the server addresses separated by char 1; each is pinged at once.
		/// </summary>
		public static void StartPing(string addresses)
		{
			m_pings.Clear();
			foreach (string ip in addresses.Split('\x01'))
				m_pings.Add(new Ping(ip));
		}

		/// <summary>
		/// Sends "OnGetBestIP" with the address of the shortest round trip among those that answered (empty if none).
		/// </summary>
		public static void LuaOnGetBestIP()
		{
			Ping best = null;
			foreach (Ping p in m_pings)
			{
				if (p.isDone && p.time >= 0 && (best == null || p.time < best.time))
					best = p;
			}
			LuaMessageMgr.SendMessage("OnGetBestIP", best != null ? best.ip : string.Empty);
		}
	}
}
