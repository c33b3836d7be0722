/*
 * Defines enums for mix type and mix step, and a struct holding an index, X, Y and scale.
 */
using UnityEngine;

public enum MixType
{
    Mul = 0x01,
    Default = 0x00,
}

public enum MixStep
{
    Mix0,
    Mix1,
    MixOff,
}

public struct IslandInfo
{
    public int PrefIndex;
    public float X;
    public float Y;
    public float Scale;
}
