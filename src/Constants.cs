/// <summary>
/// Sides of a battle, as BattleObjCreator writes them into CombatComponent.m_boatType.
/// </summary>
public static class Constants
{
	public const int SIDE_ATTACK_MAIN = 1;
	public const int SIDE_ATTACK_MINOR = 2;
	public const int SIDE_DEFEND_MAIN = 3;
	public const int SIDE_DEFEND_MINOR = 4;
}
