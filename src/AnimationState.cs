/// <summary>
/// Ship states that the combat code compares with MoveComponent.m_state (5 is dead, as BattleObjCreator has it).
/// It is global, so in the project's files it stands before UnityEngine.AnimationState.
/// </summary>
public class AnimationState
{
	public const int ATTACK = 1;
}
