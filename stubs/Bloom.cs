// Stand-in for Unity's standard-asset Bloom image effect (global namespace): a camera effect that the code only
// switches on and off (Behaviour.enabled); nothing is drawn.
using UnityEngine;

public class Bloom : MonoBehaviour
{
}
