/*
 * Moves, spins and zooms a Unity camera from one-finger drags and two-finger pinches, with an
 * on-screen debug panel that chooses how drags are applied. Update handles touches only while
 * Common.g_b3DTouch is set. One-finger drags are routed through MoveCamera by the current
 * CameraMode, and pinches go to AdjustCameraHeight. Spin is inertial: LiftAndRotate mode sets
 * rotateSpeed, and each FixedUpdate turns the camera by that amount and decays it toward zero.
 * Both update loops keep lookPos on the ground plane at a fixed horizontal offset from the camera.
 */
using UnityEngine;
using Prj303.Control;

public class CameraControl : MonoBehaviour
{
    // 这个value决定移动速度
    public const float cameraZoomSpeed = 1f;
    public const float cameraMoveSpeed = 1f;

    public float rotateSpeed;
    public float rotateFactor;
    public float rotateDec;

    CameraInfo initCamera;
    bool isNewTouch;

    /// <summary>
    /// 0 while an inertial spin is running, -1 once rotateSpeed has reached zero.
    /// </summary>
    public int rotateType = -1; 

    // horizon move speed
    public float liftSpeed = 3F;
    public float horizonSpeed = 2F;

    // rotate camera around
    public float rotateAroundSpeed = 1f;

    // rotate camera self
    public float rotateSelfSpeed = 1F;

    public bool debugDisplay = true;

    CameraMode cameraMode = CameraMode.MoveHorizon;

    /// <summary>
    /// Field of view captured in Start and when a new touch begins; AdjustCameraFov offsets from
    /// this baseline, not from the current value.
    /// </summary>
    public float fovThisFrame = 0;

    public Transform rotateAxis;

    public Transform lookPos;

    /// <summary>
    /// Camera-minus-target offset taken in Start; only its x and z last, because UpdateLookPos
    /// overwrites y on every call.
    /// </summary>
    private Vector3 lookDertaPos;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start () 
    {
        initCamera = new CameraInfo();
        initCamera.Fov = fovThisFrame =  Camera.main.fieldOfView;
        initCamera.Pos = transform.position;
        initCamera.Rotation = transform.rotation;
        initCamera.Forward = transform.forward;

        // lookPos has to be assigned, since it is read here and on every update.
        lookDertaPos = transform.position - lookPos.position;
        rotateSpeed = 0;
        rotateDec = 0.4f;
        rotateFactor = 3f;
        if (rotateAxis != null)
        {
            rotateAxis.gameObject.SetActive(false);
        }
        return;
	}

    void Update()
    {
        if (!Common.g_b3DTouch)
			return;

         UpdateTouch();
         UpdateLookPos();		
    }

    void FixedUpdate()
    {
        UpdateCameraRotate();
        UpdateLookPos();
    }

    void UpdateCameraRotate()
    {
        // rotateSpeed is degrees per fixed step. It decays by 0.05 below 1 in magnitude and by
        // rotateDec (0.4 from Start) above that, so a speed of 3 goes 2.6, 2.2, 1.8, 1.4 before
        // the slow tail.
        if (rotateSpeed != 0)
        {
            rotateType = 0; 
            if (rotateAxis != null)
            {
                Vector3 axisPoint = Vector3.zero;
                // The pivot is the marker's position dropped to y = 0, and the camera turns about
                // the marker's up direction through that point.
                axisPoint.Set(rotateAxis.position.x, 0, rotateAxis.position.z);
                transform.RotateAround(axisPoint, rotateAxis.up, rotateSpeed);
            }
            else
            {
                transform.RotateAround(Vector3.zero, Vector3.up, rotateSpeed);
            }

            if (rotateSpeed > 0)
            {
                if (rotateSpeed < 1)
                {
                    rotateSpeed -= 0.05f;
                }
                else
                    rotateSpeed -= rotateDec;

                // A step past zero is clamped to zero, so the spin never reverses on its own.
                if (rotateSpeed <= 0)
                {
                    rotateType = -1;
                    rotateSpeed = 0;
                }
                    
            }
            else
            {
                if (rotateSpeed > -1)
                {
                    rotateSpeed += 0.05f;
                }
                else
                    rotateSpeed += rotateDec;

                if (rotateSpeed >= 0)
                {
                    rotateType = -1;
                    rotateSpeed = 0;
                }
            }

        }
        else 
        {   
            rotateType = -1;
        }
    }

    void UpdateLookPos()
    {
        // Setting the y offset to the camera height puts lookPos at y = 0; for example, a camera
        // at (10, 30, 5) with x,z offset (0, -20) gives lookPos (10, 0, 25).
        lookDertaPos.y = transform.position.y;
        lookPos.position = transform.position - lookDertaPos;
    }

    void UpdateMouse()
    {
        if (SwfInput.GetMouseButton(0))
		{
            float moveX = SwfInput.GetAxis("Mouse X");
            float moveY = SwfInput.GetAxis("Mouse Y");

            if(moveX == 0 && moveY == 0)
            {
                return;
            }
            MoveCamera(moveX * cameraMoveSpeed, moveY * cameraMoveSpeed);
		}
		else if (SwfInput.GetMouseButton(1))
		{
            // Vertical motion is scaled by screen width: with width 1000 and axis 5, fMoveY is 1
            // and scale is 0.9, so AdjustCameraFov adds 2 degrees to the baseline.
            float fMoveY = SwfInput.GetAxis("Mouse Y") / Screen.width * 200;
            float scale = 1;
            scale -= fMoveY / 10;

			AdjustCameraFov(scale);
		}
		else if (SwfInput.GetAxis("Mouse ScrollWheel") < 0) // back
		{
            AdjustCameraHeight(0);
		}
		
		if (SwfInput.GetAxis("Mouse ScrollWheel") > 0) // forward
		{
            AdjustCameraHeight(2f);
		}
    }

    void UpdateTouch()
    {
        if (SwfInput.touchCount == 0)
        {
            // With no touches, the next touch counts as new and refreshes the field-of-view
            // baseline.
            isNewTouch = true;
            return;
        }
        else if (isNewTouch)
        {
            isNewTouch = false;
            fovThisFrame = Camera.main.fieldOfView;
        }
        TouchMgr.getInstance().Update();
        if (SwfInput.touchCount == 1)
        {

            // Drag deltas become screen fractions times 50 horizontally and times 20 vertically; a
            // 200-pixel horizontal drag on a 1000-pixel-wide screen gives moveX 10.
            float moveX = TouchMgr.getInstance().getMoveX() / Screen.width * 50;
            float moveY = TouchMgr.getInstance().getMoveY() / Screen.height * 20;

            if(moveX == 0 && moveY == 0)
            {
                return;
            }
            MoveCamera(moveX, moveY);
        }
        else if (SwfInput.touchCount == 2)
        {
            AdjustCameraHeight(TouchMgr.getInstance().getThisTimeScale());
        }
        else
        {
            Debug.LogError("More than two fingers touch");
        }
    }

    // 调整camera的高度
    void AdjustCameraHeight(float scale)
    {
        // Only the side of 1 matters. A scale below 1 raises Camera.main by one unit; any other
        // scale lowers it by one unit unless y would reach 0 or below. Either way the camera then
        // turns to face lookPos.
        if (1 - scale > 0)
        {
            Camera.main.transform.position += new Vector3(0, 1, 0);
            Camera.main.transform.LookAt(lookPos);
        }
        else
        {

            Vector3 newpos = Camera.main.transform.position - new Vector3(0, 1, 0);
            if (newpos.y > 0)
            {
                Camera.main.transform.position = newpos;
                Camera.main.transform.LookAt(lookPos);
            }
        }
    }

    void AdjustCameraFov(float scale)
    {
        float fovDerta = 0;
        // Each 0.05 of scale below 1 adds one degree, and the result is clamped to 1..110.
        fovDerta = (1 - scale) / 0.05f;
        Camera.main.fieldOfView = fovThisFrame + fovDerta;

        if (Camera.main.fieldOfView < 1f)
        {
            Camera.main.fieldOfView = 1f;
        }
        if (Camera.main.fieldOfView > 110f)
        {
            Camera.main.fieldOfView = 110f;
        }
    }

    void MoveCamera(float x, float y)
    {
        switch (cameraMode)
        {
            case CameraMode.LiftAndRotate:
                MoveCameraLiftAndRotate(x ,y);
                break;
            case CameraMode.MoveHorizon:
                MoveCameraHorizon(x ,y);
                break;
			case CameraMode.RotateSelf:
				RotateCameraSelf(x ,y);
				break;
            case CameraMode.ChangeRotateAxis:
                MoveRotateAxis(x, y);
                break;
            default:
                Debug.LogError("Wrong camera mode");
                break;
        }
    }

    void MoveCameraLiftAndRotate(float x, float y)
    {
        // Any drag stops the current spin first; a horizontal one restarts it at rotateFactor
        // times x, for example 3 * 2 = 6 degrees per fixed step.
        rotateSpeed = 0;
        // Mostly horizontal drags start a spin; the others lift the camera.
        if (Mathf.Abs(x) > Mathf.Abs(y))
        {
            rotateSpeed = rotateFactor * x; // 转动灵敏度
            rotateType = 0;
        }
        else
        {
            // Height is kept within 5..100 after this frame's lift.
            transform.Translate(0, -y, 0, Space.World);
            if (transform.position.y > 100)
            {
                transform.position = new Vector3(transform.position.x, 100, transform.position.z);
            }
            if (transform.position.y < 5)
            {
                transform.position = new Vector3(transform.position.x, 5, transform.position.z);
            }
        }
    }

    void MoveCameraHorizon(float x, float y)
    {
        // Forward is flattened onto the ground plane and normalized, so pan speed ignores pitch;
        // if the camera looks straight down, the flattened vector is zero and nothing pans.
        Vector3 forward = transform.forward;
        forward.Set(forward.x, 0, forward.z);
        forward.Normalize();

        Vector3 right = Vector3.zero;
        // Right vector is forward rotated 90 degrees about up in the ground plane, both of unit
        // length at any pitch.
        right.Set(forward.z, 0, -forward.x);
    
        // Both moves are negated, so the camera travels opposite to the drag; with horizonSpeed 2
        // and x 10 it moves 20 units along -right.
        transform.Translate(horizonSpeed * -x * right, Space.World);
        transform.Translate(horizonSpeed * -y * forward, Space.World);
    }

    void RotateCameraSelf(float x, float y)
    {
        // Rotate works in local space: yaw by -x, then pitch by y, each times rotateSelfSpeed.
        transform.Rotate(0, -x * rotateSelfSpeed, 0);
        transform.Rotate(y * rotateSelfSpeed, 0, 0);
    }

    void MoveRotateAxis(float x, float y)
    {
        // Here the flattened forward is not normalized and the signs are not negated, so the
        // marker moves with the drag and its step shrinks as the camera pitches down.
        Vector3 forward = transform.forward;
        forward.Set(forward.x, 0, forward.z);


        Vector3 right = Vector3.zero;
        right.Set(forward.z, 0, -forward.x);

        rotateAxis.Translate(horizonSpeed * x * right, Space.World);
        rotateAxis.Translate(horizonSpeed * y * forward, Space.World);
    }

    void OnGUI()
    {
        if (!debugDisplay)
            return;
        GUI.Label(new Rect(10, 10, 1000, 20), "pos" + transform.position.ToString() + cameraMode);
        GUI.Label(new Rect(10, 30, 1000, 20), "rot" + transform.rotation.eulerAngles.ToString() + "fov:" + Camera.main.fieldOfView);
        bool clicked = GUI.Button(new Rect(10, 50, 200, 100), "1");
        if (clicked)
        {
            cameraMode = CameraMode.LiftAndRotate;
            if (rotateAxis != null)
            {
                rotateAxis.gameObject.SetActive(false);
            }
        }
        clicked = GUI.Button(new Rect(10, 160, 200, 100), "2");
        if (clicked)
        {
            cameraMode = CameraMode.MoveHorizon;
            if (rotateAxis != null)
            {
                rotateAxis.gameObject.SetActive(false);
            }
        }
        clicked = GUI.Button(new Rect(10, 270, 200, 100), "3");
        if (clicked)
        {
            cameraMode = CameraMode.RotateSelf;
            if (rotateAxis != null)
            {
                rotateAxis.gameObject.SetActive(false);
            }
        }
		// Mode 4 is refused when there is no axis marker; choosing it shows the marker, while the
		// other modes hide it.
		clicked = GUI.Button(new Rect(10, 380, 200, 100), "4");
		if (clicked)
		{
            if (rotateAxis == null)
                return;
			cameraMode = CameraMode.ChangeRotateAxis;
            rotateAxis.gameObject.SetActive(true);
		}
		clicked = GUI.Button(new Rect(10, 490, 200, 100), "reset");
		if (clicked)
		{
            // Reset restores the pose and field of view saved in Start.
            transform.position = initCamera.Pos;
            transform.rotation = initCamera.Rotation;
            Camera.main.fieldOfView = initCamera.Fov;
            if (rotateAxis == null)
                return;
			rotateAxis.gameObject.SetActive(false);
            lookPos.position = Vector3.zero;
		}
    }
}
