using System;

namespace Prj303.MapEx
{
	/// <summary>
	/// Plays a movie full screen.
	/// </summary>
	public class VideoMgr
	{
		private static VideoMgr m_instance;

		public static VideoMgr getInstance()
		{
			if (m_instance == null)
				m_instance = new VideoMgr();
			return m_instance;
		}

		public void Play(string uri)
		{
			throw new NotImplementedException();
		}
	}
}
