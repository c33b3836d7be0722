// Stand-in for Unity's standard-asset WaterBase (global namespace): the water component that the displacement
// scripts require on their object; nothing is drawn.
using UnityEngine;

public class WaterBase : MonoBehaviour
{
}
