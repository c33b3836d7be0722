/*
 * Holds camera tuning limits and factors for angles, field of view, rotation and movement, plus
 * the camera's and its parent's position, rotation and forward vector, each paired with an _init
 * field of the same type.
 */
using UnityEngine;

/// <summary>
/// As a struct, it is copied field by field on assignment, so changes to a copy never reach the
/// original.
/// </summary>
internal struct CityCameraData
{
    public float    minYAngle;
    public float    maxYAngle;
    public float    minFov;
    public float    minAutoFov;
    public float    maxFov;
    public float    autoFovSpeed;
    public float    rotFactor;
    public float    moveFactor;
    public float    limitRotAngle;
    public float    rotedAngle;
    public float    rotateFactorX;
    public float    rotateFactorY;
    public int      autoMoveFrame;
    public bool     limitRot;
    public Vector3    position;
    public Quaternion rotation;
    public Vector3    forward;
    public Vector3    position_init;
    public Quaternion rotation_init;
    public Vector3    forward_init;
    public float    fov;
    public Vector3    parent_position;
    public Quaternion parent_rotation;
    public Vector3    parent_forward;
    public Vector3    parent_position_init;
    public Quaternion parent_rotation_init;
    public Vector3    parent_forward_init;
}
