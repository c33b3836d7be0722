using UnityEngine;

/// <summary>
/// A marching troop on the world map.
/// </summary>
public class Troop : MonoBehaviour
{
}
