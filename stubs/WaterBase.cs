// Stand-in for Unity's standard-asset WaterBase (global namespace): the water's shared material and quality
// switch; nothing is drawn.
using UnityEngine;

public enum WaterQuality
{
    High = 2,
    Medium = 1,
    Low = 0
}

public class WaterBase : MonoBehaviour
{
    public Material sharedMaterial;
    public WaterQuality waterQuality = WaterQuality.High;
    public bool edgeBlend = true;

    public void UpdateShader()
    {
        if (waterQuality > WaterQuality.Medium)
            Shader.EnableKeyword("WATER_REFLECTIVE");
        else
            Shader.DisableKeyword("WATER_REFLECTIVE");
        if (edgeBlend)
        {
            Shader.EnableKeyword("WATER_EDGEBLEND_ON");
            Shader.DisableKeyword("WATER_EDGEBLEND_OFF");
        }
        else
        {
            Shader.EnableKeyword("WATER_EDGEBLEND_OFF");
            Shader.DisableKeyword("WATER_EDGEBLEND_ON");
        }
    }

    public void Update()
    {
        if (sharedMaterial)
            UpdateShader();
    }
}
