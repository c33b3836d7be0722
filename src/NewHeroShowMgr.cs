using System;

namespace Prj303.MapEx
{
	/// <summary>
	/// The hero stage of the city: shows or hides it, switches the hero and plays its animation.
	/// </summary>
	public class NewHeroShowMgr
	{
		private static NewHeroShowMgr m_instance;

		public static NewHeroShowMgr getInstance()
		{
			if (m_instance == null)
				m_instance = new NewHeroShowMgr();
			return m_instance;
		}

		public void ShowHeroStage()
		{
			throw new NotImplementedException();
		}

		public void HideHeroStage()
		{
			throw new NotImplementedException();
		}

		public void SwitchHero(string[] info)
		{
			throw new NotImplementedException();
		}

		public void PlayAnim(string[] info)
		{
			throw new NotImplementedException();
		}
	}
}
