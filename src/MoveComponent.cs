using System;
using UnityEngine;

/// <summary>
/// Moves a battle ship between the battle positions of its creator and holds its state (m_state, in the
/// value space of MOVE_STATUS and AnimationState, 5 being dead).
/// </summary>
public class MoveComponent : MonoBehaviour
{
	public class MOVE_STATUS
	{
		public const int IDLE = 0;
	}

	public int m_state = MOVE_STATUS.IDLE;
	public BattleObjCreator shipCreator;
	public Transform m_target;

	public void StopMove()
	{
		throw new NotImplementedException();
	}

	public void GoTarget(Transform target)
	{
		throw new NotImplementedException();
	}

	public void InitRetreat(int tnow, int tcount, bool isAttacker)
	{
		throw new NotImplementedException();
	}

	public void InitReinforcement(bool isAttacker, int posIndex, int tnow, int tcount)
	{
		throw new NotImplementedException();
	}

	public void InitMoveToP2(bool isAttacker, int startIdx, int endIdx, int tnow, int tcount)
	{
		throw new NotImplementedException();
	}
}
