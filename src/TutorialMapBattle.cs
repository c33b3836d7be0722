using System;
using UnityEngine;

/// <summary>
/// The tutorial map (FTE01): its scripted elite, may-day, flag, troop, spy, battles, skill and end.
/// </summary>
public class TutorialMapBattle : MonoBehaviour
{
	public enum index
	{
		SEC_2 = 1,
	}

	public int GetBattleIndex()
	{
		throw new NotImplementedException();
	}

	public void SetMonsterDead()
	{
		throw new NotImplementedException();
	}

	public void SetEliteDead()
	{
		throw new NotImplementedException();
	}

	public void CreateEliteMonster()
	{
		throw new NotImplementedException();
	}

	public void ShowMayDay2DPos()
	{
		throw new NotImplementedException();
	}

	public void ShowFlag2DPos()
	{
		throw new NotImplementedException();
	}

	public void TutorialCreateTroop()
	{
		throw new NotImplementedException();
	}

	public void TutorialCreateSpy()
	{
		throw new NotImplementedException();
	}

	public void TutorialEnterBattleLua(int battle)
	{
		throw new NotImplementedException();
	}

	public void TutorialEnterBattleCS()
	{
		throw new NotImplementedException();
	}

	public void SetResumeFromPause()
	{
		throw new NotImplementedException();
	}

	public void SetResumePauseRound()
	{
		throw new NotImplementedException();
	}

	public void TutorialCastSkill()
	{
		throw new NotImplementedException();
	}

	public void SetTutorialMapEnd()
	{
		throw new NotImplementedException();
	}

	public void SetCameraStopFollow()
	{
		throw new NotImplementedException();
	}
}
