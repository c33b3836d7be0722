/*
 * Declares enums for level-of-detail choice, a normal, reflection or refraction render state, and
 * colour correction mode and depth.
 */
using UnityEngine;

public enum LodLevel
{
    LodAuto, LodLowest, LodHightest
}
public enum LodState
{
    Normal, Reflection, Refraction
}
public enum ColorCorrectionPSlikeMode
{
    UseMapTexture, ManuallyTweak
}
public enum ColorCorrectionPSlikeDepth
{
    Simple, Advanced
}
