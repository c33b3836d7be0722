using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gas bomb skill effect (pool "SkillGasBombs"): its targets and their damages are filled after StartGasBomb.
/// The bomb rises over the battle, releases its gas, the gas spreads, lights up (each target takes its damage
/// once) and shakes the camera, each step lasting its m_stateTimes entry; then it hands itself back to its owner.
/// </summary>
public class SkillShootGasBomb : MonoBehaviour
{
	public List<Transform> m_target = new List<Transform>();
	public List<int> m_damage = new List<int>();
	public float[] m_stateTimes = { 1f, 1f, 1.5f, 0.5f, 1f };
	public float m_upSpeed = 0.5f;
	public ParticleSystem m_gasParticle;
	public ParticleSystem m_lightParticle;

	int m_state;
	float m_t;
	SkillShootAllTargetSon m_owner;

	public void StartGasBomb(Vector3 pos, bool isAttacker, SkillShootAllTargetSon owner)
	{
		transform.position = pos;
		m_owner = owner;
		m_t = 0;
		m_state = BattleConfig.GasBombState.k_BombUp;
	}

	void Update()
	{
		if (m_state == BattleConfig.GasBombState.k_BombStop)
			return;
		m_t += Time.deltaTime;
		if (m_state == BattleConfig.GasBombState.k_BombUp)
			transform.Translate(Vector3.up * m_upSpeed * Time.deltaTime, Space.World);
		if (m_t < m_stateTimes[m_state - 1])
			return;
		m_t = 0;
		m_state++;
		if (m_state == BattleConfig.GasBombState.k_BombReleaseGas)
		{
			m_gasParticle.Play();
		}
		else if (m_state == BattleConfig.GasBombState.k_BombLight)
		{
			m_lightParticle.Play();
			for (int i = 0; i < m_target.Count; i++)
			{
				if (m_target[i] != null)
					m_target[i].GetComponent<CombatComponent>().addHp(-m_damage[i], true);
			}
		}
		else if (m_state == BattleConfig.GasBombState.k_BombShake)
		{
			Camera.main.GetComponent<ShakeCamera>().StartShake();
		}
		else if (m_state > BattleConfig.GasBombState.k_BombShake)
		{
			m_state = BattleConfig.GasBombState.k_BombStop;
			m_gasParticle.Stop();
			m_lightParticle.Stop();
			m_owner.CheckHideSkillObj();
			m_owner.OnDespawn();
		}
	}
}
