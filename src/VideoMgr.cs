using UnityEngine;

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

		/// <summary>
		/// Plays the movie at uri (a StreamingAssets file or a URL) full screen; a touch skips it.
		/// </summary>
		public void Play(string uri)
		{
			Handheld.PlayFullScreenMovie(uri, Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
	}
}
