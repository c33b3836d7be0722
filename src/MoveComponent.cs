using UnityEngine;

/// <summary>
/// Moves a battle ship between the battle positions of its creator and holds its state (m_state, in the
/// value space of MOVE_STATUS and AnimationState, 5 being dead). A timed move runs from tnow to tcount
/// milliseconds of the server's move and ends on the target slot.
/// </summary>
public class MoveComponent : MonoBehaviour
{
	public class MOVE_STATUS
	{
		public const int IDLE = AnimationState.ATTACK; // a standing ship is the one that fights (and plays Hurt)
		public const int RETREAT = 2;
		public const int REINFORCE = 3;
		public const int MOVETOP2 = 4;
		public const int DIED = 5;
	}

	public int m_state = MOVE_STATUS.IDLE;
	public BattleObjCreator shipCreator;
	public Transform m_target;

	private Vector3 m_from;
	private float m_t;
	private float m_tCount;

	public void StopMove()
	{
		m_target = null;
		m_state = MOVE_STATUS.IDLE;
	}

	public void GoTarget(Transform target)
	{
		m_target = target;
		transform.position = target.position;
		transform.rotation = target.rotation;
	}

	public void InitRetreat(int tnow, int tcount, bool isAttacker)
	{
		int back = BattleConfig.getBackPosByTargetIndex(GetComponent<CombatComponent>().m_posIndex);
		StartMove(isAttacker ? shipCreator.AtkRetreatPos[back] : shipCreator.DefRetreatPos[back], MOVE_STATUS.RETREAT, tnow, tcount);
	}

	public void InitReinforcement(bool isAttacker, int posIndex, int tnow, int tcount)
	{
		int back = BattleConfig.getBackPosByTargetIndex(posIndex);
		transform.position = (isAttacker ? shipCreator.AtkBackUpPos[back] : shipCreator.DefBackUpPos[back]).position;
		StartMove(isAttacker ? shipCreator.AttackPos[posIndex] : shipCreator.DefendPos[posIndex], MOVE_STATUS.REINFORCE, tnow, tcount);
	}

	public void InitMoveToP2(bool isAttacker, int startIdx, int endIdx, int tnow, int tcount)
	{
		startIdx = GetComponent<CombatComponent>().GetRealPos(startIdx); // the server's bases, 0 and 12, to this ship's own slots
		endIdx = GetComponent<CombatComponent>().GetRealPos(endIdx);
		transform.position = (isAttacker ? shipCreator.AttackPos[startIdx] : shipCreator.DefendPos[startIdx]).position;
		StartMove(isAttacker ? shipCreator.AttackPos[endIdx] : shipCreator.DefendPos[endIdx], MOVE_STATUS.MOVETOP2, tnow, tcount);
	}

	void StartMove(Transform target, int state, int tnow, int tcount)
	{
		m_target = target;
		m_state = state;
		m_from = transform.position;
		m_t = tnow / 1000f;
		m_tCount = tcount / 1000f;
		UpdateMove();
	}

	void Update()
	{
		if (!GetComponent<CombatComponent>().isAlive())
		{
			m_state = MOVE_STATUS.DIED;
			return;
		}
		if (m_target != null)
		{
			m_t += Time.deltaTime;
			UpdateMove();
		}
	}

	/// <summary>
	/// Places the ship at its share of the way; at the end it stands on the target, idle unless retreating.
	/// </summary>
	void UpdateMove()
	{
		if (m_t >= m_tCount)
		{
			transform.position = m_target.position;
			transform.rotation = m_target.rotation;
			m_target = null;
			if (m_state != MOVE_STATUS.RETREAT)
				m_state = MOVE_STATUS.IDLE;
			return;
		}
		Vector3 to = m_target.position;
		transform.position = Vector3.Lerp(m_from, to, m_t / m_tCount);
		if (to != m_from)
			transform.rotation = Quaternion.LookRotation(to - m_from);
	}
}
