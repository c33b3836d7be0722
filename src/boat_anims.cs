using System;
using UnityEngine;

/// <summary>
/// Switches a ship's animation by name (CombatComponent plays "Hurt" through it).
/// </summary>
public class boat_anims : MonoBehaviour
{
	public void SwitchAnim(string name)
	{
		throw new NotImplementedException();
	}
}
