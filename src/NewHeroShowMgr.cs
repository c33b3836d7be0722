using UnityEngine;

namespace Prj303.MapEx
{
	/// <summary>
	/// The hero stage of the city: shows or hides it, switches the hero and plays its animation.
	/// </summary>
	public class NewHeroShowMgr
	{
		private static NewHeroShowMgr m_instance;
		private GameObject m_stage;
		private GameObject m_hero;

		public static NewHeroShowMgr getInstance()
		{
			if (m_instance == null)
				m_instance = new NewHeroShowMgr();
			return m_instance;
		}

		GameObject GetStage()
		{
			if (m_stage == null)
				m_stage = GameObject.Find("HeroStage");
			return m_stage;
		}

		public void ShowHeroStage()
		{
			GetStage().SetActive(true);
		}

		public void HideHeroStage()
		{
			GetStage().SetActive(false);
		}

		/// <summary>
		/// info[0] names one of the database's loaded "hero" prefabs; it replaces the hero on the stage.
		/// </summary>
		public void SwitchHero(string[] info)
		{
			if (m_hero != null)
				Object.Destroy(m_hero);
			m_hero = Object.Instantiate(System.Array.Find(Database.Instance.m_prefabs["hero"], p => p.name == info[0])) as GameObject;
			m_hero.transform.parent = GetStage().transform;
			m_hero.transform.localPosition = Vector3.zero;
			m_hero.transform.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// info[0] is the state the hero's Animator plays.
		/// </summary>
		public void PlayAnim(string[] info)
		{
			if (m_hero != null)
				m_hero.GetComponentInChildren<Animator>().Play(info[0]);
		}
	}
}
