using UnityEngine;

namespace Prj303.MapEx
{
	/// <summary>
	/// Turns the current camera group off behind a full-screen UI background, and on again.
	/// </summary>
	public class UIBackgroundMgr
	{
		private static UIBackgroundMgr m_instance;
		private GameObject m_curCameraGroup;

		public static UIBackgroundMgr getInstance()
		{
			if (m_instance == null)
				m_instance = new UIBackgroundMgr();
			return m_instance;
		}

		/// <summary>
		/// The group is kept once found, since an inactive group can no longer be found by name.
		/// </summary>
		public void SetCurCameraGroupActive(bool active)
		{
			if (m_curCameraGroup == null)
				m_curCameraGroup = GameObject.Find("CameraGroup");
			if (m_curCameraGroup != null)
				m_curCameraGroup.SetActive(active);
		}
	}
}
