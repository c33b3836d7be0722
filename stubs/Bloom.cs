// Stand-in for Unity's standard-asset Bloom image effect (global namespace): a switchable camera effect with its
// settings; nothing is drawn.
using UnityEngine;

public class Bloom : MonoBehaviour
{
    public float bloomIntensity = 0.5f;
    public float bloomThreshold = 0.5f;
    public int bloomBlurIterations = 2;
    public float sepBlurSpread = 2.5f;
}
