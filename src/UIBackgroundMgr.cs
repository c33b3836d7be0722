using System;

namespace Prj303.MapEx
{
	/// <summary>
	/// Turns the current camera group off behind a full-screen UI background, and on again.
	/// </summary>
	public class UIBackgroundMgr
	{
		private static UIBackgroundMgr m_instance;

		public static UIBackgroundMgr getInstance()
		{
			if (m_instance == null)
				m_instance = new UIBackgroundMgr();
			return m_instance;
		}

		public void SetCurCameraGroupActive(bool active)
		{
			throw new NotImplementedException();
		}
	}
}
