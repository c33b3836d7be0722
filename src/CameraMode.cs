/// <summary>
/// What a one-finger drag does to the debug camera.
/// </summary>
public enum CameraMode
{
	LiftAndRotate,
	MoveHorizon,
	RotateSelf,
	ChangeRotateAxis,
}
