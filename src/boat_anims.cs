using UnityEngine;

/// <summary>
/// Switches a ship's animation by name (CombatComponent plays "Hurt" through it); the clips' events go to the ship.
/// </summary>
public class boat_anims : MonoBehaviour
{
	public Animator m_anim;

	public void SwitchAnim(string name)
	{
		m_anim.Play(name);
	}
}
