/*
 * Drives an orbiting map camera from touch input: one-finger drags turn it around a ground pivot
 * and tilt it, two-finger pinches change its field of view, and lifting the finger leaves the
 * orbit coasting to a stop. Each frame, Update reads input, then applies the orbit speed, then
 * advances two short forced animations; while either animation runs, input is ignored. A tap that
 * did not drag raycasts for an object and orbits the camera in four frames until its bearing from
 * the pivot matches the object's. It then pitches in four frames toward the object and passes the
 * object's name on through LuaMessageMgr. The on-screen tuning buttons write the same fields the
 * input code reads.
 */
using UnityEngine;

public class CameraControlTest : MonoBehaviour
{
	public GameObject lightObj;
	private GUIStyle m_style;
    /// <summary>
    /// Seconds the orbit takes to coast to a stop after release; also the divisor of the decay
    /// curve in UpdateCameraRotate.
    /// </summary>
    public float decT;
    /// <summary>
    /// Orbit speed, in degrees per frame, that the camera coasts from once the finger lifts; a drag
    /// sets it to a fraction of rotateSpeed clamped to ±rotateReleaseLimite.
    /// </summary>
    public float releaseSpeed;
    /// <summary>
    /// Degrees the camera orbits about the pivot each frame in UpdateCameraRotate; zero means no
    /// orbit, and it is clamped there to ±rotateMaxSpeed.
    /// </summary>
    public float rotateSpeed;
    /// <summary>
    /// Degrees of orbit per unit of horizontal drag; Start sets it to 7.
    /// </summary>
    public float rotateFactor;
	public float rotateReleaseLimite;
	/// <summary>
	/// A release speed below this magnitude is dropped to zero, so a slow drag ends without
	/// coasting.
	/// </summary>
	public float rotateReleaseMin;
	public float rotateMaxSpeed;
	/// <summary>
	/// Moved onto whatever object a selecting tap hits; SelectBuilding writes its position, so it
	/// must be assigned.
	/// </summary>
	public Transform selected;
	/// <summary>
	/// Start-time snapshot of position, rotation, fov and tuning that the reset button restores.
	/// </summary>
	private CameraInfo initCamera;
    public float liftSpeed = 3f;
    public float horizonSpeed = 2f;
    public float rotateAroundSpeed = 1f;
    public float rotateSelfSpeed = 1f;
    /// <summary>
    /// True between gestures; the first frame of contact clears it and resets speeds, and the first
    /// frame without contact sets it again and starts coasting.
    /// </summary>
    private bool isNewTouch;
    /// <summary>
    /// Field of view recorded when a gesture starts and refreshed on frames without two fingers;
    /// AdjustCameraFov offsets from it rather than from the current fov.
    /// </summary>
    public float fovThisFrame;
    /// <summary>
    /// Optional pivot: the drag orbit uses its position projected to y = 0 and its up axis, and
    /// without it the world origin and world up. Start hides its object.
    /// </summary>
    public Transform rotateAxis;
    public LayerMask cullingLayer;
    public bool isrotate = false;
    public bool islift = false;
    /// <summary>
    /// Ratio of screen width to 640 pixels, multiplying every debug GUI rectangle so the layout
    /// keeps its proportions.
    /// </summary>
    private float scale;
 	/// <summary>
 	/// Coast time left in seconds, counted down from decT in UpdateCameraRotate.
 	/// </summary>
 	private float tnow;
    /// <summary>
    /// Selected toolbar mode, 0 to 3, which picks what xchange and ychange adjust.
    /// </summary>
    public int toolbarInt = 0;
    private bool showadjust;
	private CameraTypeTrans typeTrans;
    public bool debugDisplay = true;
    private CameraMode cameraMode = CameraMode.MoveHorizon;
    public string[] toolbarStrings = new string[] {"Hmove", "H&Fov", "Rot","V&Dec"};
    /// <summary>
    /// Three save slots, filled with the start state in Start and overwritten by the save buttons.
    /// </summary>
    private CameraInfo[] m_csave = new CameraInfo[3];
	private int m_stopkeep = 0;
	private int m_stopF = 2;
	/// <summary>
	/// Set once the held mouse has moved, so its release counts as a drag and not a selection
	/// click.
	/// </summary>
	private bool isMouseMove = false;
    private bool isForceRotate = false;
    private bool isForceUpDown = false;
    /// <summary>
    /// Frames already spent in the forced orbit; the animation ends when this reaches
    /// forceRotateFrame.
    /// </summary>
    private int forceRotateNow;
    int forceRotateFrame = 4;
    /// <summary>
    /// Total signed degrees for the forced orbit, split evenly over forceRotateFrame frames.
    /// </summary>
    private float forceRotateAngle;
    private int forceUpDownNow;
    int forceUpDownFrame = 4;
    /// <summary>
    /// Pitch step per frame, not the total, added on each frame of the forced tilt.
    /// </summary>
    private float forceUpDownAngle;
    /// <summary>
    /// Target kept from RotateToSelectBuilding for the tilt that follows the orbit.
    /// </summary>
    private Vector3 m_selectBuildingPos;
    private string selectName;

    // Use this for initialization
    private void Start()
    {
        // Must be on the same object: MoveCamera reads its isTrans_ing flag on every drag.
        typeTrans = GetComponent<CameraTypeTrans>();
        Camera.main.cullingMask = cullingLayer;
        // Overrides whatever the inspector held for these tuning values, so they always start at
        // these numbers.
        rotateSpeed = 0f;
        rotateFactor = 7f;
        rotateReleaseLimite = 1.5f;
        rotateMaxSpeed = 10f;
        rotateReleaseMin = 1f;
        if(rotateAxis != null) rotateAxis.gameObject.SetActive(false);
        // For example, a 1280-pixel-wide screen gives 2, doubling every debug widget.
        scale = Screen.width / 640f;
        m_style = new GUIStyle();
        m_style.normal.textColor = Color.green;
        m_style.fontSize = 20;
        initCamera = new CameraInfo();
        // The chained assignment also seeds fovThisFrame, the base for the first gesture.
        initCamera.Fov = fovThisFrame = Camera.main.fieldOfView;
        initCamera.Pos = transform.position;
        initCamera.Rotation = transform.rotation;
        initCamera.Forward = transform.forward;
        initCamera.initrf = rotateFactor;
        initCamera.initdec = decT;
        // Every save slot starts as a copy of the start state, so restoring an unsaved slot
        // returns the camera to it.
        for (int i = 0; i < 3;i++ )
        {
            m_csave[i] = new CameraInfo();
            m_csave[i].Fov = fovThisFrame = Camera.main.fieldOfView;
            m_csave[i].Pos = transform.position;
            m_csave[i].Rotation = transform.rotation;
            m_csave[i].Forward = transform.forward;
            m_csave[i].initrf = rotateFactor;
            m_csave[i].initdec = decT;
        }
		isrotate = false;
        islift = false;
		m_stopkeep = 0;
        isMouseMove = false;
        isForceRotate = false;
        isForceUpDown = false;
    }

    // Update is called once per frame
    private void Update()
    {
        // With 3D touch off, nothing moves, not even a coasting orbit or a forced animation;
        // isNewTouch is held true so the next touch starts a fresh gesture.
        if (!Common.g_b3DTouch)
        {
            isNewTouch = true;
            return;
        }
        // Input runs first so that the rotateSpeed it sets is applied in this same frame.
        UpdateTouch();
        UpdateCameraRotate();
        UpdateForceRotate();
        UpdateForceUpDown();
    }

    private void LateUpdate()
    {
    }

    void FixedUpdate()
    {
    }

    void UpdateCameraRotate()
    {
        // During a drag tnow is zero, so rotateSpeed applies as input set it; after release tnow
        // counts down and rotateSpeed is recomputed from releaseSpeed.
        if(rotateSpeed != 0f)
        {
            if(tnow > 0f)
            {
                tnow -= Time.deltaTime;
                if (tnow <= 0f)
                {
                    tnow = 0f;
                    rotateSpeed = 0f;
                    return;
                }
                // Quadratic ease-out: releaseSpeed 1.5, decT 1 and tnow 0.5 give 1.5 × 0.25 / 1.2
                // ≈ 0.31 degrees per frame. Because of the 1.2 divisor, even the first coasting
                // frame runs below releaseSpeed.
                float lerpFactor = tnow / decT;
				rotateSpeed = releaseSpeed * (lerpFactor*lerpFactor)/1.2f;
            }
            // Caps drag-driven speed too: a drag of x = 5 with rotateFactor 7 asks for 35 degrees
            // but orbits only 10 with the default maximum.
            rotateSpeed = Mathf.Clamp (rotateSpeed, -rotateMaxSpeed, rotateMaxSpeed);
                if (rotateAxis != null)
                {
                    // Projects the pivot onto the ground so the orbit centre ignores the axis
                    // object's height.
                    Vector3 axisPoint = Vector3.zero;
                    axisPoint.Set(rotateAxis.position.x, 0, rotateAxis.position.z);
                    transform.RotateAround(axisPoint, rotateAxis.up, rotateSpeed);
                }
            else
                transform.RotateAround(Vector3.zero, Vector3.up, rotateSpeed);
        }
        else
        {
            // Keeps the countdown cleared so a new drag is never treated as coasting.
            tnow = 0f;
        }
    }

    void UpdateMouse()
    {
        // Input is ignored while a forced orbit or tilt is animating.
        if (isForceRotate || isForceUpDown)
            return;
        if (SwfInput.GetMouseButton(0))
        {
            // First held frame of a press: stop any coasting before the drag takes over.
            if (isNewTouch)
            {
                isNewTouch = false;
                rotateSpeed = 0f;
                releaseSpeed = 0f;
                isMouseMove = false;
            }
            float x = SwfInput.GetAxis("Mouse X");
            float y = SwfInput.GetAxis("Mouse Y");
            if (!isMouseMove && x != 0f && y != 0f)
                isMouseMove = true;
            MoveCamera(x, y);
        }
        else if (SwfInput.GetAxis("Mouse ScrollWheel") != 0f)
        {
            // The wheel value is scaled by 50 so a notch acts like a pinch of that many units; see
            // AdjustCameraFovByScaleDis.
            AdjustCameraFovByScaleDis(SwfInput.GetAxis("Mouse ScrollWheel") * 50f);
        }
        else if(!isMouseMove && SwfInput.GetMouseButtonUp(0)) //use mouse click to select
            SelectBuilding(SwfInput.mousePosition);
        else if (!isNewTouch)
        {
            // Release: coasting starts at the last release speed, unless that is below
            // rotateReleaseMin.
            isNewTouch = true;
            tnow = decT;
            rotateSpeed = releaseSpeed;
            if (Mathf.Abs(rotateSpeed) < rotateReleaseMin)
            {
                rotateSpeed = 0f;
                releaseSpeed = 0f;
            }
            isrotate = false;
            islift = false;
            isMouseMove = false;
        }
    }

    void UpdateTouch()
    {
        if (isForceRotate || isForceUpDown)
            return;
        // TouchMgr must update before its drag buffers, release position and flags are read below.
        Prj303.Control.TouchMgr.getInstance().Update();
        if (SwfInput.touchCount == 0)
        {
            // Only the first frame after the last finger lifts runs this release logic; later
            // empty frames just return.
            if (!isNewTouch)
            {
                //use screen touching to select
                if (Prj303.Control.TouchMgr.getInstance().bNoMoveRelease)
                {
                    // A release with no movement counts as a tap and selects; the selection starts
                    // the forced animations, which then block input.
                    SelectBuilding(Prj303.Control.TouchMgr.getInstance().GetReleasePos());
                }
                isNewTouch = true;
                tnow = decT;
                rotateSpeed = releaseSpeed;
                if (Mathf.Abs(rotateSpeed) < rotateReleaseMin)
                {
                    rotateSpeed = 0f;
                    releaseSpeed = 0f;
                }
                isrotate = false;
                islift = false;
            }
            return;
        }
        else if (isNewTouch)
        {
            // The first frame of contact only resets speeds and records the starting fov; no
            // movement is applied until the next frame.
            isNewTouch = false;
            rotateSpeed = 0f;
            releaseSpeed = 0f;
            fovThisFrame = Camera.main.fieldOfView;
        }
        else if(SwfInput.touchCount == 1 && Prj303.Control.TouchMgr.getInstance().bStartDrag)
        {
            // Drag deltas are divided by screen size and scaled, so a buffered x of 64 on a
            // 640-wide screen gives 5.
            float x = Prj303.Control.TouchMgr.getInstance().GetBuffX() / Screen.width * 50f;
            float y = Prj303.Control.TouchMgr.getInstance().GetBuffY() / Screen.height * 30f;
            MoveCamera(x, y);
        }
        else if (SwfInput.touchCount == 2)
        {
            // A pinch stops the orbit at once, with no coasting.
            rotateSpeed = 0f;
            AdjustCameraFovByScaleDis(Prj303.Control.TouchMgr.getInstance().GetBuffScaleDis());
        }
        // Outside a pinch the recorded fov follows the current one, so a pinch offset starts from
        // the fov at its first frame.
        if (SwfInput.touchCount != 2)
            fovThisFrame = Camera.main.fieldOfView;
    }

    void MoveCamera(float x, float y)
    {
        // No drag response while CameraTypeTrans is mid-transition.
        if (typeTrans.isTrans_ing)
            return;
        MoveCameraLiftAndRotate(x, y);
    }

    void MoveCameraLiftAndRotate(float x,float y)
    {
        isrotate = true;
        // Splits the drag by slope. Below 0.173 |x| it only orbits, above 0.984 |x| it only
        // pitches, and in between it does both with a smaller coast. With x = 5, |y| under 0.865
        // is pure orbit and |y| over 4.92 is pure pitch.
        if (Mathf.Abs(y) < 0.173f * Mathf.Abs(x))
        {
            rotateSpeed = rotateFactor * x;
            // The coast is 40 percent of the drag speed, then clamped: rotateSpeed 35 gives 14,
            // cut to 1.5 by default.
            releaseSpeed = rotateSpeed * 0.4f;
            releaseSpeed = Mathf.Clamp(releaseSpeed, -rotateReleaseLimite, rotateReleaseLimite);
        }
        else if(Mathf.Abs(y) > 0.984f * Mathf.Abs(x))
        {
            AdjustRot(y);
        }
        else
        {
            rotateSpeed = rotateFactor * x;
            releaseSpeed = rotateSpeed * 0.3f;
            releaseSpeed = Mathf.Clamp(releaseSpeed, -rotateReleaseLimite, rotateReleaseLimite);
            AdjustRot(y);
        }
    }

	void MoveCameraHorizonY(bool plus)
	{
		// Steps 0.1 world units along the view direction flattened onto the ground; looking
		// straight down gives a zero vector, so the camera does not move.
		Vector3 f = transform.forward;
		f.Set(f.x, 0, f.z);
		f.Normalize();
		f *= 0.1f;
		if(plus)
		{
			transform.Translate(f, Space.World);
		}
		else
		{
			transform.Translate(-f, Space.World);
		}
	}

	void MoveCameraHorizonX(bool plus)
	{
		Vector3 c = transform.forward;
		Vector3 f = Vector3.zero;
		// (z, 0, -x) is the forward direction turned 90 degrees about up, pointing to the camera's
		// right: forward (0,0,1) gives (1,0,0).
		f.Set(c.z, 0, -c.x);
		f.Normalize();
		f *= 0.1f;
		if(plus)
		{
			transform.Translate(f, Space.World);
		}
		else
		{
			transform.Translate(-f, Space.World);
		}
	}

	void ChangeFov(bool plus)
	{
		if(plus)
		{
			// Plus narrows the view, zooming in; unlike the pinch paths, there is no clamp here.
			Camera.main.fieldOfView -= 0.1f;
		}
		else
		{
			Camera.main.fieldOfView += 0.1f;
		}
	}

	void ChangeHeight(bool plus)
	{
		Vector3 height = new Vector3(0, 0.1f, 0);
		if(plus)
		{
			transform.Translate(height, Space.World);
		}
		else
		{
			transform.Translate(-height, Space.World);;
		}
	}

	void ChangeRotX(bool plus)
	{
		if(plus)
		{
            // Yaws about world up so the horizon stays level.
            transform.Rotate(0f, 0.1f, 0f, Space.World);
		}
		else
		{
            transform.Rotate(0f, -0.1f, 0f, Space.World);
		}
	}

	void ChangeRotY(bool plus)
	{
		if(plus)
		{
            // Plus pitches up by turning about the camera's own x axis.
            transform.Rotate(-0.1f, 0f, 0f);
		}
		else
		{
			transform.Rotate(0.1f, 0, 0);
		}
	}

	void changeRotateSpeed(bool plus)
	{
		if(plus)
		{
			rotateFactor += 0.02f;
		}
		else
		{
			rotateFactor -= 0.02f;
		}
	}

	void changeDec(bool plus)
	{
		if(plus)
		{
			decT += 0.01f;
		}
		else
		{
			decT -= 0.01f;
		}
	}

    void OnGUI()
    {
        if (showadjust)
        {
            showAdjustRot();
        }
    }

    void SelectBuilding(Vector2 touchpos)
    {
		// Any collider within 1000 units counts; the hit object's transform position, not the hit
		// point, becomes the target.
		Ray ray = Camera.main.ScreenPointToRay(touchpos);
        RaycastHit hitInfo;
        if(Physics.Raycast(ray, out hitInfo, 1000f))
        {
			selected.position = hitInfo.transform.position;
            selectName = hitInfo.transform.gameObject.name;
            RotateToSelectBuilding(selected.position);
		}
    }

    /// <summary>
    /// Five labels and five -/+ pairs; RepeatButton keeps firing while held, so a value changes by
    /// 0.01 per GUI event for as long as it is pressed.
    /// </summary>
    void showAdjustRot()
	{
		GUI.Label(new Rect(200 * scale, 80 * scale, 1000f, 20f), "factor:" + rotateFactor, m_style);
		GUI.Label(new Rect(200 * scale, 110 * scale, 1000f, 20f), "stoptime:" + decT, m_style);
		GUI.Label(new Rect(200 * scale, 140 * scale, 1000f, 20f), "speedmax:" + rotateMaxSpeed, m_style);
		GUI.Label(new Rect(200 * scale, 170 * scale, 1000f, 20f), "releasemax:" + rotateReleaseLimite, m_style);
		GUI.Label(new Rect(200 * scale, 200 * scale, 1000f, 20f), "releasemin:" + rotateReleaseMin, m_style);
        if (GUI.RepeatButton(new Rect(20f*scale, 10f*scale, 50f*scale, 50f*scale), "-"))
        {
			rotateFactor -= 0.01f;
        }
        if (GUI.RepeatButton(new Rect(120f*scale, 10f*scale, 50f*scale, 50f*scale), "+"))
        {
			rotateFactor += 0.01f;
        }
		if (GUI.RepeatButton(new Rect(20f*scale, 75*scale, 50f*scale, 50f*scale), "-"))
        {
             decT -= 0.01f;
        }
        if (GUI.RepeatButton(new Rect(120f*scale, 75f*scale, 50f*scale, 50f*scale), "+"))
        {
			decT += 0.01f;
        }
		if (GUI.RepeatButton(new Rect(20f*scale, 140*scale, 50f*scale, 50f*scale), "-"))
        {
			rotateMaxSpeed -= 0.01f;
        }
        if (GUI.RepeatButton(new Rect(120f * scale, 140f*scale, 50f*scale, 50f*scale), "+"))
        {
			rotateMaxSpeed += 0.01f;
        }
		if (GUI.RepeatButton(new Rect(20f*scale, 205*scale, 50f*scale, 50f*scale), "-"))
        {
			rotateReleaseLimite -= 0.01f;
        }
        if (GUI.RepeatButton(new Rect(120f*scale, 205f*scale, 50f*scale, 50f*scale), "+"))
        {
			rotateReleaseLimite += 0.01f;
        }
		if (GUI.RepeatButton(new Rect(20f*scale, 270*scale, 50f*scale, 50f*scale), "-"))
        {
			rotateReleaseMin -= 0.01f;
        }
        if (GUI.RepeatButton(new Rect(120f*scale, 270f*scale, 50f*scale, 50f*scale), "+"))
        {
			rotateReleaseMin += 0.01f;
        }
    }

    /// <summary>
    /// Debug panel showing pose and tuning, with nudge buttons whose meaning depends on the toolbar
    /// mode, a reset, and three save/restore slots.
    /// </summary>
    void showAdjust()
    {
        GUI.Label(new Rect(200 * scale, 80 * scale, 1000f, 20f), "pos" + Camera.main.gameObject.transform.position.ToString(), m_style);
        GUI.Label(new Rect(200 * scale, 110 * scale, 1000f, 20f), "rot" + Camera.main.gameObject.transform.rotation.eulerAngles.ToString() + " fov:" + Camera.main.fieldOfView, m_style);
        GUI.Label(new Rect(200 * scale, 140 * scale, 1000f, 20f), "Vf:" + rotateFactor + " decT:" + decT + " V:" + rotateSpeed, m_style);
        toolbarInt = GUI.Toolbar(new Rect(30*scale, 30*scale, 400*scale, 40*scale), toolbarInt, toolbarStrings);
        if (GUI.RepeatButton(new Rect(30f*scale, 130f*scale, 50f*scale, 50f*scale), "-"))
        {
			xchange(false);
        }
        if (GUI.RepeatButton(new Rect(130f*scale, 130f*scale, 50f*scale, 50f*scale), "+"))
        {
			xchange(true);
        }
		if (GUI.RepeatButton(new Rect(80f*scale, 80f*scale, 50f*scale, 50f*scale), "+"))
        {
			ychange(true);
        }
		if (GUI.RepeatButton(new Rect(80f*scale, 180f*scale, 50f*scale, 50f*scale), "-"))
        {
			ychange(false);
        }
        if (GUI.Button(new Rect(440f*scale, 30f*scale, 90f*scale, 40f*scale), "reset"))
        {
			// Reset restores the start snapshot, including tuning, but leaves any running orbit
			// speed untouched.
			transform.position = initCamera.Pos;
            transform.rotation = initCamera.Rotation;
            Camera.main.fieldOfView = initCamera.Fov;
			rotateFactor = initCamera.initrf;
			decT = initCamera.initdec;
        }
        if (GUI.RepeatButton(new Rect(130f * scale, 230f * scale, 50f * scale, 50f * scale), "+"))
        {
            // Holding + writes the current pose and tuning into the first slot; the button
            // labelled 1 restores them.
            m_csave[0].Pos = transform.position;
            m_csave[0].Rotation = transform.rotation;
            m_csave[0].Fov = Camera.main.fieldOfView;
            m_csave[0].initrf = rotateFactor;
            m_csave[0].initdec = decT;
        }
        if (GUI.RepeatButton(new Rect(20f * scale, 230f * scale, 50f * scale, 50f * scale), "1"))
        {
            transform.position = m_csave[0].Pos;
            transform.rotation = m_csave[0].Rotation;
            Camera.main.fieldOfView = m_csave[0].Fov;
            rotateFactor = m_csave[0].initrf;
            decT = m_csave[0].initdec;
        }
		if (GUI.RepeatButton(new Rect(130f*scale, 290f*scale, 50f*scale, 50f*scale), "+"))
        {
            m_csave[1].Pos = transform.position;
            m_csave[1].Rotation = transform.rotation;
            m_csave[1].Fov = Camera.main.fieldOfView;
            m_csave[1].initrf = rotateFactor;
            m_csave[1].initdec = decT;
        }
		if (GUI.RepeatButton(new Rect(20f*scale, 290f*scale, 50f*scale, 50f*scale), "2"))
        {
            transform.position = m_csave[1].Pos;
            transform.rotation = m_csave[1].Rotation;
            Camera.main.fieldOfView = m_csave[1].Fov;
            rotateFactor = m_csave[1].initrf;
            decT = m_csave[1].initdec;
        }
		if (GUI.RepeatButton(new Rect(130f*scale, 350f*scale, 50f*scale, 50f*scale), "+"))
        {
            m_csave[2].Pos = transform.position;
            m_csave[2].Rotation = transform.rotation;
            m_csave[2].Fov = Camera.main.fieldOfView;
            m_csave[2].initrf = rotateFactor;
            m_csave[2].initdec = decT;
        }
		if (GUI.RepeatButton(new Rect(20f*scale, 350f*scale, 50f*scale, 50f*scale), "3"))
        {
            transform.position = m_csave[2].Pos;
            transform.rotation = m_csave[2].Rotation;
            Camera.main.fieldOfView = m_csave[2].Fov;
            rotateFactor = m_csave[2].initrf;
            decT = m_csave[2].initdec;
        }
    }

	/// <summary>
	/// Horizontal buttons: mode 0 strafes, 1 changes fov, 2 yaws and 3 changes decT; any other
	/// value does nothing.
	/// </summary>
	void xchange(bool plus)
	{
		if(toolbarInt == 0)
		{
			MoveCameraHorizonX(plus);
		}
		if(toolbarInt == 1)
		{
			ChangeFov(plus);
		}
		if(toolbarInt == 2)
		{
			ChangeRotX(plus);
		}
		if(toolbarInt == 3)
		{
			changeDec(plus);
		}
	}

	/// <summary>
	/// Vertical buttons: mode 0 moves along the ground, 1 changes height, 2 pitches and 3 changes
	/// rotateFactor.
	/// </summary>
	void ychange(bool plus)
	{
		if(toolbarInt == 0)
		{
			MoveCameraHorizonY(plus);
		}	
		if(toolbarInt == 1)
		{
			ChangeHeight(plus);
		}
		if(toolbarInt == 2)
		{
			ChangeRotY(plus);
		}
		if(toolbarInt == 3)
		{
			changeRotateSpeed(plus);
		}
	}

	/// <summary>
	/// Lets other code set the orbit factor and coast time together.
	/// </summary>
	public void setSandDec(float rotatef, float desc)
	{
		rotateFactor = rotatef;
		decT = desc;
	}

	/// <summary>
	/// Maps a pinch ratio onto fov relative to the gesture's starting fov. A ratio of 1.3 gives (1
	/// - 1.3) / 0.06 = -5 degrees, and 0.8 gives 0.2 / 0.04 = +5. The parameter hides the GUI scale
	/// field.
	/// </summary>
	void AdjustCameraFov(float scale)
	{
        float fovlerp = 0f;
        fovlerp = (1f - scale) / 0.06f;
        if (scale < 1f)
        {
            fovlerp = (1f - scale) / 0.04f;
        }
        Camera.main.fieldOfView = fovThisFrame + fovlerp;
        if (Camera.main.fieldOfView < 20f)
        {
            Camera.main.fieldOfView = 20f;
        }
        if (Camera.main.fieldOfView > 46f)
        {
            Camera.main.fieldOfView = 46f;
        }
	}

    void AdjustCameraFovByScaleDis(float scaledis)
    {
        // Converts a distance change into degrees: 100 on a 1300-pixel-high screen gives -100 ×
        // 130 / 1300 = -10, so spreading zooms in. The result is kept within 20 to 46.
        float fovadjust = -scaledis * 26f * 5f / Screen.height;
        Camera.main.fieldOfView += fovadjust;
        Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 20f, 46f);
    }

    void AdjustRot(float y)
    {
        // Each unit of vertical drag pitches 2.6 degrees about the camera's own x axis, before
        // clamping.
        float adjustAngle = y * 2.6f;
        transform.Rotate(adjustAngle, 0f, 0f);
        // eulerAngles.x is read back in 0..360, so a pitch above the horizon is taken as negative
        // and clamped to 22.
        float x = transform.eulerAngles.x;
        if (x > 180f)
            x -= 360f;
        Vector3 newEuler = transform.eulerAngles;
        // Keeps pitch within 22 to 48 degrees: at 40, a drag of y = 5 adds 13 to give 53, which is
        // reset to 48.
        if (x > 48f)
        {
            newEuler = new Vector3(48f, newEuler.y, newEuler.z);
            transform.eulerAngles = newEuler;
        }
        else if (x < 22f)
        {
            newEuler = new Vector3(22f, newEuler.y, newEuler.z);
            transform.eulerAngles = newEuler;
        }
    }

    void RotateToSelectBuilding(Vector3 buildingpos)
    {
        m_selectBuildingPos = buildingpos;
        Vector3 pivot = GetPivot();
        // Works in the ground plane, taking x and z of both the building and the camera relative
        // to the pivot.
        Vector2 xzpos = new Vector2(buildingpos.x - pivot.x, buildingpos.z - pivot.z);
        // A building at the pivot lies on the orbit axis, so there is nothing to turn
        // toward; a zero angle ends the orbit on its next update.
        if (xzpos.sqrMagnitude < 0.1f)
        {
            forceRotateAngle = 0f;
        }
        else
        {
            Vector2 xzBeginpos = new Vector2(transform.position.x - pivot.x, transform.position.z - pivot.z);
            // Vector2.Angle is unsigned, 0 to 180; the cross product of the two offsets, promoted
            // to Vector3 with z = 0, supplies the sign.
            forceRotateAngle = Vector2.Angle(xzBeginpos, xzpos);
            // The sign is set so the orbit turns the camera's offset toward the building's. A
            // camera at (0,1) and a building at (1,0) give cross z = -1, so +90 is kept, and a +90
            // turn about up takes +z to +x.
            if (Vector3.Cross(xzBeginpos, xzpos).z > 0)
            {
                forceRotateAngle = -forceRotateAngle;
            }
        }
        // Setting the flag here makes UpdateTouch ignore input until both animations finish.
        StartForceRotate();
    }

    // The drag orbit's pivot: the rotate axis object on the ground, or the world origin.
    Vector3 GetPivot()
    {
        return rotateAxis != null ? new Vector3(rotateAxis.position.x, 0f, rotateAxis.position.z) : Vector3.zero;
    }

    void StartForceRotate()
    {
        // Restarting resets the frame count, so a new selection replaces one already in progress.
        isForceRotate = true;
        forceRotateNow = 0;
    }

    void StartForceUpDown()
    {
        isForceUpDown = true;
        forceUpDownNow = 0;
    }

    void UpdateForceRotate()
    {
        if (isForceRotate == false)
            return;
        if (forceRotateAngle == 0f || forceRotateNow >= forceRotateFrame)
        {
            isForceRotate = false;
            // When the orbit finishes, it hands over to the tilt toward the stored building.
            LookUpOrDownToSelect(m_selectBuildingPos);
            return;
        }
        // Orbits about the pivot in equal steps, so after forceRotateFrame frames the full
        // angle is covered.
        transform.RotateAround(GetPivot(), Vector3.up, forceRotateAngle / forceRotateFrame);
        forceRotateNow++;
    }

    void UpdateForceUpDown()
    {
        if (isForceUpDown == false)
            return;
        if(forceUpDownAngle == 0f || forceUpDownNow >= forceUpDownFrame)
        {
            // Only a name of at least five characters, like "Point012", has a building number
            // after its five-letter prefix to report.
            if (selectName.Length >= 5)
                LuaMessageMgr.SendMessage("FocusOnBuilding", selectName.Substring(5));
            isForceUpDown = false;
            return;
        }
        Vector3 euler = transform.eulerAngles;
        // Adds the per-frame step to pitch; four steps reach the target computed in
        // LookUpOrDownToSelect.
        transform.rotation = Quaternion.Euler(new Vector3(euler.x + forceUpDownAngle, euler.y, euler.z));
        forceUpDownNow++;
    }

    void LookUpOrDownToSelect(Vector3 buildingpos)
    {
        // Keeps the camera-height ratio below from dividing by zero.
        if (buildingpos.y == 0f)
            buildingpos.y = 0.01f;
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
        float yScale = -ray.origin.y / ray.direction.y;
        float xForCenter = ray.origin.x + ray.direction.x * yScale;
        float zForCenter = ray.origin.z + ray.direction.z * yScale;
        Vector3 centerPos = new Vector3(xForCenter, 0f, zForCenter);
        Vector3 cameraxzpos = GameUtils.GetVector3NoHeight(Camera.main.transform.position); //camera xz pos
        float dis1 = (centerPos - cameraxzpos).magnitude;
        float disZero = (Vector3.zero - cameraxzpos).magnitude;
        float disBuilding = (GameUtils.GetVector3NoHeight(buildingpos) - cameraxzpos).magnitude;
        // Rewritten, atan(building.y / disNew) equals atan((camera.y - building.y) / disBuilding),
        // the downward angle from the camera to the building's top. Camera height 30, building 10
        // and distance 20 give disNew 10 and 45 degrees.
        float disNew = disBuilding / ((Camera.main.transform.position.y / buildingpos.y)-1f);

        float angle = Mathf.Atan(buildingpos.y / disNew) * Mathf.Rad2Deg;
        // The target is kept within the same 22 to 48 range that AdjustRot allows.
        angle = Mathf.Clamp(angle, 22f, 48f);
        // A current pitch of 30 and a target of 45 give a step of 3.75 degrees on each of four
        // frames.
        forceUpDownAngle = (angle - transform.eulerAngles.x) / forceUpDownFrame;
        StartForceUpDown();
    }
}
