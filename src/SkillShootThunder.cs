using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The thunder skill effect (pool "SkillThunder"): its targets and their damages are filled after StartThunder.
/// The storm gathers at the thunder point; after m_strikeTime it strikes, shaking the camera, and each target's
/// ball lightning deals half the damage twice (a target without one takes it at once); after m_lifeTime the
/// effect hands itself back to its owner.
/// </summary>
public class SkillShootThunder : MonoBehaviour
{
	public List<Transform> m_target = new List<Transform>();
	public List<int> m_damage = new List<int>();
	public float m_strikeTime = 1f;
	public float m_lifeTime = 3f;
	public float m_ballBefore = 0.2f;
	public float m_ballLife = 1f;
	public ParticleSystem m_thunderParticle;

	float m_t = -1;
	bool m_struck;
	SkillShootAllTargetSon m_owner;

	public void StartThunder(Transform thunderPoint, bool isAttacker, SkillShootAllTargetSon owner, BattleObjCreator creator)
	{
		transform.position = thunderPoint.position;
		transform.rotation = thunderPoint.rotation;
		m_owner = owner;
		m_t = 0;
		m_struck = false;
		m_thunderParticle.Play();
	}

	void Update()
	{
		if (m_t < 0)
			return;
		m_t += Time.deltaTime;
		if (!m_struck && m_t >= m_strikeTime)
		{
			m_struck = true;
			Camera.main.GetComponent<ShakeCamera>().StartShake();
			for (int i = 0; i < m_target.Count; i++)
			{
				if (m_target[i] == null)
					continue;
				int d = m_damage[i];
				SkillBallLighting ball = m_target[i].GetComponent<SkillBallLighting>();
				if (ball != null)
				{
					ball.Init(m_ballBefore, m_ballLife, d / 2);
					d %= 2;
				}
				if (d > 0)
					m_target[i].GetComponent<CombatComponent>().addHp(-d, true);
			}
		}
		if (m_t >= m_lifeTime)
		{
			m_t = -1;
			m_thunderParticle.Stop();
			m_owner.CheckHideSkillObj();
			m_owner.OnDespawn();
		}
	}
}
