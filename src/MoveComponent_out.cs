using UnityEngine;

/// <summary>
/// The state holder of the ships that the _out shooters run (CombatComponent_out reads m_state).
/// </summary>
public class MoveComponent_out : MonoBehaviour
{
	public int m_state;
}
