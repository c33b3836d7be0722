/*
 * Drives a city-view camera rig from touch input, with an equivalent mouse handler also defined.
 * One-finger drags yaw the rig around a pivot axis and pitch it, and lifting the finger leaves a
 * decaying spin. Two-finger pinches change the field of view and can ask a Lua table to switch
 * city. Tunable values live in the inherited m_args dictionary, while two CityCameraData entries
 * in m_setting, indexed by m_cameraType, hold per-view limits and saved transforms that
 * SwitchCamera swaps. While 3D touch is on, each Update runs input, then X and Y rotation, water
 * refresh and the automatic move. Tapping a building, or a script call, computes a yaw and pitch
 * that UpdateAutoMove spreads over autoMoveFrame frames before reporting the focus to Lua.
 */
using UnityEngine;
using Prj303.Control;
using System.Collections.Generic;

public class NewCameraControlTest : CSharpClass
{
    bool debugDisplay = true;

    WaterSpecular waterSpe;

    CameraMode cameraMode = CameraMode.MoveHorizon;
    /// <summary>
    /// Pivot read from m_args. It is stored as its GameObject, so the getter goes back through
    /// .transform. Orbiting, selection angles and the debug lines all measure from its x and z,
    /// with y dropped.
    /// </summary>
    private Transform rotateAxis
    {
        get
        {
            return ((GameObject)m_args["rotateAxis"]).transform;
        }
        set
        {
            m_args["rotateAxis"] = value.gameObject;
        }
    }

    /// <summary>
    /// Inertia time in seconds. On release the yaw timer starts at decT and the pitch timer at
    /// decT*0.7, and speed falls with the square of the remaining fraction. SetSandDec and the
    /// debug panels also change it.
    /// </summary>
    private float decT
    {
        get
        {
            return (float)m_args["decT"];
        }
        set
        {
            m_args["decT"] = value;
        }
    }
    private float liftSpeed
    {
        get
        {
            return (float)m_args["liftSpeed"];
        }
        set
        {
            m_args["liftSpeed"] = value;
        }
    }
    private float horizonSpeed
    {
        get
        {
            return (float)m_args["horizonSpeed"];
        }
        set
        {
            m_args["horizonSpeed"] = value;
        }
    }

    private float rotateAroundSpeed
    {
        get
        {
            return (float)m_args["rotateAroundSpeed"];
        }
        set
        {
            m_args["rotateAroundSpeed"] = value;
        }
    }

    private float rotateSelfSpeed
    {
        get
        {
            return (float)m_args["rotateSelfSpeed"];
        }
        set
        {
            m_args["rotateSelfSpeed"] = value;
        }
    }

    /// <summary>
    /// Applied once to the main camera's culling mask in Start.
    /// </summary>
    private LayerMask cullingLayer
    {
        get
        {
            return (LayerMask)m_args["cullingLayer"];
        }
        set
        {
            m_args["cullingLayer"] = value;
        }
    }

    //横向速度衰减
    float releaseSpeedX;
    /// <summary>
    /// releaseSpeedX above is the yaw speed handed to inertia when the finger lifts. rotateSpeedX
    /// is the yaw in degrees applied each frame: drags write it, and UpdateCameraRotateX decays and
    /// applies it.
    /// </summary>
    float rotateSpeedX;
    /// <summary>
    /// Bound for the averaged release speed in GetAveReleaseSpeed (8 from Start).
    /// </summary>
    float rotateReleaseLimiteX;
    /// <summary>
    /// Release speeds below this magnitude become zero, so a slow lift leaves no drift.
    /// </summary>
    float rotateReleaseMinX;
    /// <summary>
    /// Hard clamp on the per-frame yaw step.
    /// </summary>
    float rotateMaxSpeedX;

    //纵向速度衰减
    float releaseSpeedY;
    /// <summary>
    /// Pitch counterparts. The pitch release speed is the last drag value, not an average.
    /// </summary>
    float rotateSpeedY;
    float rotateReleaseLimiteY;
    float rotateReleaseMinY;
    float rotateMaxSpeedY;

    /// <summary>
    /// Supplies the animation curves that GetSpeedFactor samples.
    /// </summary>
    CameraCitySetting m_cameraCitySetting;
    /// <summary>
    /// Debug line objects, created on first use in UpdateDebug.
    /// </summary>
    GameObject m_objLineCity;
    GameObject m_objLineCamera;

    public NewCameraControlTest()
    {

    }

    public override void Awake()
    {
        // Handlers are registered by name in m_funcVoidList so script can invoke them with object
        // arrays.
        MyVoidDelegate func = new MyVoidDelegate(SetSandDec);
        m_funcVoidList.Add("SetSandDec", func);

        func = new MyVoidDelegate(SwitchCamera);
        m_funcVoidList.Add("SwitchCamera", func);

        func = new MyVoidDelegate(SetWaterLight);
        m_funcVoidList.Add("SetWaterLight", func);

        func = new MyVoidDelegate(SelectBuildingByObj);
        m_funcVoidList.Add("SelectBuildingByObj", func);

        func = new MyVoidDelegate(GotoBuildingByObj);
        m_funcVoidList.Add("GotoBuildingByObj", func);

        m_cameraInside = null;
        m_cameraOutside = null;
        // Child cameras are found by exact GameObject name. The settings below read both of their
        // transforms, so both children must exist.
        foreach (Transform t in transform)
        {
            GameObject go = t.gameObject;
            if (go.name == "Main Camera")
            {
                m_cameraInside = go.GetComponent<Camera>();
            }
            else if (go.name == "Camera_Outside")
            {
                m_cameraOutside = go.GetComponent<Camera>();
            }
        }

        // Turn the main camera toward the pivot but keep its old pitch: LookAt supplies yaw and
        // roll, and x is restored from before.
        Vector3 oldEuler = Camera.main.transform.eulerAngles;
        Camera.main.transform.LookAt(rotateAxis);
        Vector3 lookEuler = Camera.main.transform.eulerAngles;
        Camera.main.transform.eulerAngles = new Vector3(oldEuler.x, lookEuler.y, lookEuler.z);

        // Entry 0 is the inside view. rotFactor and moveFactor are tan 20° ≈ 0.364 and tan 50° ≈
        // 1.192, the drag-slope bounds used in MoveCameraLiftAndRotate. limitRot false means a
        // free orbit.
        m_cameraCitySetting = gameObject.GetComponent<CameraCitySetting>();
        m_setting[0].minYAngle = 22;
        m_setting[0].maxYAngle = 48;
        m_setting[0].minFov = Common.k_minCityFov;
        m_setting[0].minAutoFov = 30;
        m_setting[0].maxFov = Common.k_maxCityFov;
        m_setting[0].autoFovSpeed = 0.1f;
        m_setting[0].rotFactor = Mathf.Tan(Mathf.Deg2Rad * 20.0f);
        m_setting[0].moveFactor = Mathf.Tan(Mathf.Deg2Rad * 50.0f);
        m_setting[0].rotateFactorX = 6;
        m_setting[0].rotateFactorY = 0.5f;
        m_setting[0].autoMoveFrame = 8;
        m_setting[0].limitRot = false;
        m_setting[0].position = m_cameraInside.transform.localPosition;
        m_setting[0].rotation = m_cameraInside.transform.localRotation;
        m_setting[0].forward = m_cameraInside.transform.forward;
        m_setting[0].position_init = m_cameraInside.transform.localPosition;
        m_setting[0].rotation_init = m_cameraInside.transform.localRotation;
        m_setting[0].forward_init = m_cameraInside.transform.forward;
        m_setting[0].fov = m_cameraInside.fieldOfView;
        m_setting[0].parent_position = transform.localPosition;
        m_setting[0].parent_rotation = transform.localRotation;
        m_setting[0].parent_forward = transform.forward;
        m_setting[0].parent_position_init = transform.localPosition;
        m_setting[0].parent_rotation_init = transform.localRotation;
        m_setting[0].parent_forward_init = transform.forward;

        // Entry 1 is the outside view, with the orbit limited to ±30° around the initial rig pose.
        m_setting[1].minYAngle = 22;
        m_setting[1].maxYAngle = 48;
        m_setting[1].minFov = 20;
        m_setting[1].maxFov = 46;
        m_setting[1].rotFactor = 0.173f;
        m_setting[1].moveFactor = 0.984f;
        m_setting[1].limitRot = true;
        m_setting[1].limitRotAngle = 30;
        m_setting[1].position = m_cameraOutside.transform.localPosition;
        m_setting[1].rotation = m_cameraOutside.transform.localRotation;
        m_setting[1].forward = m_cameraOutside.transform.forward;
        m_setting[1].position_init = m_cameraInside.transform.localPosition;
        m_setting[1].rotation_init = m_cameraInside.transform.localRotation;
        m_setting[1].forward_init = m_cameraInside.transform.forward;
        m_setting[1].fov = m_cameraOutside.fieldOfView;
        m_setting[1].parent_position = transform.localPosition;
        m_setting[1].parent_rotation = transform.localRotation;
        m_setting[1].parent_forward = transform.forward;
        m_setting[1].parent_position_init = transform.localPosition;
        m_setting[1].parent_rotation_init = transform.localRotation;
        m_setting[1].parent_forward_init = transform.forward;

        // On low and mid device classes Bloom is switched off, which expects the main camera to
        // carry a Bloom component.
        if (GlobalSetting.m_DeviceClass == GlobalSetting.E_DEVICE_CLASS.E_LowEnd_Device
            || GlobalSetting.m_DeviceClass == GlobalSetting.E_DEVICE_CLASS.E_MidEnd_Device)
        {
            Bloom bloom = Camera.main.gameObject.GetComponent<Bloom>();
            bloom.enabled = false;
        }
    }

    public override void Start()
    {
        typeTrans = Common.GetLuaMonoComp(gameObject, "NewCameraTypeTrans");


        
        Camera.main.cullingMask = cullingLayer;

        // Inertia limits: release averages clamp to ±8 and per-frame steps to ±10. Releases below
        // 1 (yaw) or 0.1 (pitch) leave no inertia.
        rotateSpeedX = 0;
        rotateReleaseLimiteX = 8;
        rotateReleaseLimiteY = 8;
        rotateMaxSpeedX = 10;
        rotateMaxSpeedY = 10;
        rotateReleaseMinX = 1;
        rotateReleaseMinY = 0.1f;
        // The pivot object is hidden; only its transform is used.
        if (rotateAxis != null)
            rotateAxis.gameObject.SetActive(false);

        // GUI layout is authored for a 640-pixel-wide screen. For example, width 1280 gives scale
        // 2, which doubles button positions and sizes.
        scale = Screen.width / 640.0f;

        m_style = new GUIStyle();
        m_style.normal.textColor = Color.green;
        m_style.fontSize = 20;

        // Snapshot for the debug reset button, plus three save slots that start with the same
        // pose.
        initCamera = new CameraInfo();
        initCamera.Fov =  fovThisFrame = Camera.main.fieldOfView;
        initCamera.Pos = transform.position;
        initCamera.Rotation = transform.rotation;
        initCamera.Forward = transform.forward;

        initCamera.initrf = currentSetting.rotateFactorX;
        initCamera.initdec = decT;

        for (int i = 0; i < 3; i++)
        {
            m_csave[i] = new CameraInfo();
            m_csave[i].Fov = fovThisFrame = Camera.main.fieldOfView;
            m_csave[i].Pos = transform.position;
            m_csave[i].Rotation = transform.rotation;
            m_csave[i].Forward = transform.forward;
            m_csave[i].initrf = currentSetting.rotateFactorX;
            m_csave[i].initdec = decT;
        }

        isrotate = false;
        islift = false;
        m_stopkeep = 0;

        isMouseMove = false;
        isForceRotate = false;
        isForceUpDown = false;
    }

    public override void Update()
    {
        // While 3D touch is off, yaw inertia is cancelled and the next contact is treated as new.
        // Pitch speed is left as it is.
        if (!Common.g_b3DTouch)
        {
            rotateSpeedX = 0;
            releaseSpeedX = 0;
            isNewTouch = true;
            return;
        }

        // Order matters: input sets this frame's speeds before the rotate steps use them, and the
        // automatic move runs last.
        UpdateTouch();
        UpdateCameraRotateX();
        UpdateCameraRotateY();
        UpdateWaterLight();
        UpdateAutoMove();
    }

    /// <summary>
    /// 用于调节旋转时沙土角度的变化
    /// </summary>
    /// <param name="args"></param>
    public void SetSandDec(params object[] args)
    {
        // Sets the current view's yaw factor and the inertia time. args must be two boxed floats
        // in that order.
        m_setting[m_cameraType].rotateFactorX = (float)args[0];
        decT = (float)args[1];
    }

    float scale;
    CameraInfo initCamera;
    GUIStyle m_style;
    bool isNewTouch;

    /// <summary>
    /// Places two line objects at the pivot's ground point, one turned toward the last selected
    /// building and one toward the camera, with both targets flattened to y = 0. The prefab is
    /// loaded only once.
    /// </summary>
    void UpdateDebug()
    {
        if (m_objLineCity == null)
        {
            GameObject pfLineCity = Resources.Load("_GameObject/ScriptObject/DebugLine") as GameObject;
            m_objLineCity = GameObject.Instantiate(pfLineCity) as GameObject;
            m_objLineCamera = GameObject.Instantiate(pfLineCity) as GameObject;
        }

        Vector3 posCity = m_selectBuildingPos;
        Vector3 posCamera = Camera.main.transform.position;

        posCity.y = 0;
        posCamera.y = 0;

        m_objLineCity.transform.position = new Vector3(rotateAxis.position.x, 0, rotateAxis.position.z);
        m_objLineCity.transform.up = (posCity - rotateAxis.position).normalized;

        m_objLineCamera.transform.position = new Vector3(rotateAxis.position.x, 0, rotateAxis.position.z);
        m_objLineCamera.transform.up = (posCamera - rotateAxis.position).normalized;
    }

    void UpdateScale()
    {
        // Eases FOV back up when it is below minAutoFov. Each call closes autoFovSpeed of the gap:
        // FOV 20, minimum 30 and speed 0.1 give 21, then 21.9. Called on every frame with no
        // finger down.
        if (Camera.main.fieldOfView < currentSetting.minAutoFov)
        {
            Camera.main.fieldOfView += (currentSetting.minAutoFov - Camera.main.fieldOfView) * currentSetting.autoFovSpeed;
        }
    }
    GameObject selectObj;

    public void SetWaterLight(params object[] args)
    {
        // Caches WaterSpecular from the passed object; UpdateWaterLight then calls forceUpdate
        // every active frame.
        GameObject obj = args[0] as GameObject;
        waterSpe = obj.GetComponent<WaterSpecular>();
    }

    void UpdateWaterLight()
    {
        if(waterSpe!=null)
            waterSpe.forceUpdate();
    }

    float tnowX, tnowY;
    void UpdateCameraRotateX()
    {
        // Skipped during the automatic move so the two do not fight over the transform.
        if (m_isAutoMove)
            return;

        if (rotateSpeedX != 0)
        {
            // Inertia phase: tnowX counts down from decT and speed = releaseSpeedX × (tnowX/decT)²
            // / 1.2. With decT 1 and release 6, after 0.5 s the step is 6×0.25/1.2 = 1.25°. When
            // the timer runs out both speeds are zeroed and this frame does not rotate.
            if (tnowX > 0)
            {
                tnowX -= Time.deltaTime;
                if (tnowX <= 0)
                {
                    tnowX = 0;
                    rotateSpeedX = 0;
                    releaseSpeedX = 0;
                    return;
                }
                float lerpFactor = tnowX / decT;
                rotateSpeedX = releaseSpeedX * (lerpFactor * lerpFactor) / 1.2f;
            }

            // With tnowX at 0 (finger down), the drag speed is used directly after clamping.
            rotateSpeedX = Mathf.Clamp(rotateSpeedX, -rotateMaxSpeedX, rotateMaxSpeedX);

            if (rotateAxis != null)
            {
                // Free orbit: rotate the rig by this frame's step around a vertical through the
                // pivot's ground point.
                if (!currentSetting.limitRot)
                {
                    Vector3 pivot = Vector3.zero;
                    pivot.Set(rotateAxis.position.x, 0, rotateAxis.position.z);
                    transform.RotateAround(pivot, rotateAxis.up, rotateSpeedX);
                }
                else
                {
                    // Limited orbit: the total angle accumulates and is clamped to ±limitRotAngle.
                    // The rig is then rebuilt from its initial pose and rotated once by the total,
                    // so it cannot drift past the limit. With limit 30, a total of 28 plus a step
                    // of 5 gives 30.
                    m_setting[m_cameraType].rotedAngle += rotateSpeedX;
                    m_setting[m_cameraType].rotedAngle = Mathf.Clamp(currentSetting.rotedAngle, -currentSetting.limitRotAngle, currentSetting.limitRotAngle);
                    transform.rotation = currentSetting.parent_rotation_init;
                    transform.position = currentSetting.parent_position_init;

                    Vector3 pivot = Vector3.zero;
                    pivot.Set(rotateAxis.position.x, 0, rotateAxis.position.z);
                    transform.RotateAround(pivot, rotateAxis.up, currentSetting.rotedAngle);
                }

            }
            else
                transform.RotateAround(Vector3.zero, Vector3.up, rotateSpeedX);
        }
        else
        {
            // No speed means no inertia is pending.
            tnowX = 0;
        }
    }

    void UpdateCameraRotateY()
    {
        if (m_isAutoMove)
            return;

        // Same countdown as yaw, but it starts at decT*0.7 so pitch inertia ends sooner. The step
        // goes to AdjustRot, which clamps pitch.
        if (rotateSpeedY != 0)
        {
            if (tnowY > 0)
            {
                tnowY -= Time.deltaTime;
                if (tnowY <= 0)
                {
                    tnowY = 0;
                    rotateSpeedY = 0;
                    releaseSpeedY = 0;
                    return;
                }
                float lerpFactor = tnowY / decT;
                rotateSpeedY = releaseSpeedY * (lerpFactor * lerpFactor) / 1.2f;
            }

            rotateSpeedY = Mathf.Clamp(rotateSpeedY, -rotateMaxSpeedY, rotateMaxSpeedY);

            AdjustRot(rotateSpeedY);

        }
        else
        {
            tnowY = 0;
        }
    }

    /// <summary>
    /// Mouse version of UpdateTouch with the same guards. The first pressed frame only resets
    /// state, and a drag feeds MoveCamera with raw axis deltas. The scroll wheel ×50 goes to the
    /// pinch FOV path, and a release with no recorded motion selects a building.
    /// </summary>
    void UpdateMouse()
    {
        if (!Common.g_b3DTouch)
        {
            return;
        }
        if (isForceRotate || isForceUpDown)
        {
            return;
        }
        if (m_isAutoMove)
        {
            return;
        }
        if (SwfInput.GetMouseButton(0))
        {
            if (isNewTouch)
            {
                isNewTouch = false;
                rotateSpeedX = 0;
                isMouseMove = false;
                return;
            }

            float x = SwfInput.GetAxis("Mouse X");
            float y = SwfInput.GetAxis("Mouse Y");

            // Motion counts as a drag only when both axes moved in the same frame; otherwise the
            // release is treated as a click.
            if (!isMouseMove && x != 0 && y != 0)
            {
                isMouseMove = true;
            }

            MoveCamera(x, y);

            FoldCDBar();
        }
        else
        {
            if (SwfInput.GetAxis("Mouse ScrollWheel") != 0)
            {
                AdjustCameraFovByScaleDis(SwfInput.GetAxis("Mouse ScrollWheel") * 50);
            }
            else if(!isMouseMove && SwfInput.GetMouseButtonUp(0))
            {
                SelectBuilding(SwfInput.mousePosition);
            }
            else
            {
                // Release handling: the same inertia start as the finger-lift branch of
                // UpdateTouch.
                if (!isNewTouch)
                {
                    isNewTouch = true;
                    tnowX = decT;
                    tnowY = decT * 0.7f;
                    rotateSpeedX = releaseSpeedX;
                    rotateSpeedY = releaseSpeedY;
                    if (Mathf.Abs(rotateSpeedX) < rotateReleaseMinX)
                    {
                        rotateSpeedX = 0;
                        releaseSpeedX = 0;
                    }

                    if (Mathf.Abs(rotateSpeedY) < rotateReleaseMinY)
                    {
                        rotateSpeedY = 0;
                        releaseSpeedY = 0;
                    }
                    isrotate = false;
                    islift = false;
                    isMouseMove = false;
                }

                m_moveCacheList = new List<float>();

                UpdateScale();
            }
        }
    }

    void UpdateTouch()
    {
        if (!Common.g_b3DTouch)
        {
            return;
        }
        if (isForceRotate || isForceUpDown)
        {
            return;
        }
        if (m_isAutoMove)
        {
            return;
        }

        // TouchMgr must update first, because its drag buffers, scale distance and release flags
        // are read below.
        TouchMgr.getInstance().Update();
        //手指离开
        if (SwfInput.touchCount == 0)
        {
            // Runs once per lift. A lift without movement selects the building under the release
            // point. Then the timers start, using the stored release speeds unless they are below
            // the minimums.
            if (!isNewTouch)
            {
                if (TouchMgr.getInstance().bNoMoveRelease)
                    SelectBuilding(TouchMgr.getInstance().GetReleasePos());

                isNewTouch = true;
                tnowX = decT;
                tnowY = decT * 0.7f;
                rotateSpeedX = releaseSpeedX;
                rotateSpeedY = releaseSpeedY;
                if (Mathf.Abs(rotateSpeedX) < rotateReleaseMinX)
                {
                    rotateSpeedX = 0;
                    releaseSpeedX = 0;
                }

                if (Mathf.Abs(rotateSpeedY) < rotateReleaseMinY)
                {
                    rotateSpeedY = 0;
                    releaseSpeedY = 0;
                }
                isrotate = false;
                islift = false;
            }

            // Clear the averaging window so the next drag starts fresh.
            m_moveCacheList = new List<float>();

            UpdateScale();
        }
        else
        {
            // First frame of contact: stop any yaw spin and capture the FOV.
            if (isNewTouch)
            {
                isNewTouch = false;
                rotateSpeedX = 0;
                fovThisFrame = Camera.main.fieldOfView;
            }

            if (SwfInput.touchCount == 1)
            {
                FoldCDBar();
                if (TouchMgr.getInstance().bStartDrag)
                {
                    // The drag buffer is normalized by screen size ×50; for example, 64 px on a
                    // 1280-wide screen gives 2.5.
                    float movexratio = TouchMgr.getInstance().GetBuffX() / Screen.width * 50.0f;
                    float moveyratio = TouchMgr.getInstance().GetBuffY() / Screen.height * 50.0f;
                    MoveCamera(movexratio, moveyratio);
                }
                else
                {
                    // A finger that has not started dragging holds the camera still and cancels
                    // inertia.
                    rotateSpeedX = 0;
                    releaseSpeedX = 0;
                    rotateSpeedY = 0;
                    releaseSpeedY = 0;
                }

            }
            else if (SwfInput.touchCount == 2)
            {
                // Pinch: stop yaw and apply the buffered change in finger distance to FOV.
                FoldCDBar();
                rotateSpeedX = 0;
                AdjustCameraFovByScaleDis(TouchMgr.getInstance().GetBuffScaleDis());
            }
        }


        // Outside a pinch, fovThisFrame tracks the live FOV so a pinch starts from the current
        // value.
        if (SwfInput.touchCount != 2)
        {
            fovThisFrame = Camera.main.fieldOfView;
        }

    }

    float fovThisFrame;

    bool isrotate;
    bool islift;

    public override void OnGUI()
    {
        // The inertia panel is drawn only when showadjust is true, which is false by default.
        if (showadjust)
        {
            showAdjustRot();
        }
    }

    void SelectBuilding(Vector2 touchpos)
    {
        // Raycast up to 1000 units from the tap. A hit at or above y = 1 is accepted. A lower hit
        // is accepted only within 90° of the camera's direction as seen from the pivot in the x-z
        // plane, that is, on the camera's side.
        Ray ray = Camera.main.ScreenPointToRay(touchpos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit,1000))
        {
            Vector2 posOri = Vector2.zero;
            if (rotateAxis != null)
            {
                posOri.Set(rotateAxis.position.x, rotateAxis.position.z);
            }
            Vector2 posShot = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
            Vector2 posTarget = new Vector2(hit.transform.position.x, hit.transform.position.z);
            float angle = Vector2.Angle(posShot - posOri, posTarget - posOri);

            if (hit.transform.position.y >= 1 || (hit.transform.position.y < 1 && angle < 90))
            {
                selectObj = hit.transform.gameObject;
                MoveToSelectBuilding(hit.transform.position);
            }
        }
    }
    bool IsSelectObjectNotRot()
    {
 		// Objects with this exact name get no yaw turn in MoveToSelectBuilding, only pitch.
 		// selectObj must be set.
 		return selectObj.name == "Point049";
    }
    void SelectBuildingByObj(params object[] args)
    {
        // Script entry: moves to the object and reports FocusOnBuilding when done.
        m_isSelectBuilding = true;
        GameObject gameObj = (GameObject)args[0];
        selectObj = gameObj;
        MoveToSelectBuilding(gameObj.transform.position);
    }
    void GotoBuildingByObj(params object[] args)
    {
        // Same move, but with m_isSelectBuilding false the end of the move only re-enables touch
        // without the report. The flag is reset to true afterwards.
        m_isSelectBuilding = false;
        GameObject gameObj = (GameObject)args[0];
        selectObj = gameObj;
        MoveToSelectBuilding(gameObj.transform.position);
    }

    /// <summary>
    /// 调节横纵速度
    /// </summary>
    void showAdjustRot()
    {
        // Inertia tuning panel: labels plus hold-to-repeat buttons that step the yaw factor, decT,
        // maximum speed and release limits by 0.01 per GUI event.
        GUI.Label(new Rect(200 * scale, 80 * scale, 1000, 20), "factor:" + currentSetting.rotateFactorX, m_style);
        GUI.Label(new Rect(200 * scale, 110 * scale, 1000, 20), "stoptime:" + decT, m_style);
        GUI.Label(new Rect(200 * scale, 140 * scale, 1000, 20), "speedmax:" + rotateMaxSpeedX, m_style);
        GUI.Label(new Rect(200 * scale, 170 * scale, 1000, 20), "releasemax:" + rotateReleaseLimiteX, m_style);
        GUI.Label(new Rect(200 * scale, 200 * scale, 1000, 20), "releasemin:" + rotateReleaseMinX, m_style);

        if (GUI.RepeatButton(new Rect(20 * scale, 10 * scale, 50 * scale, 50 * scale), "-"))
        {
            m_setting[m_cameraType].rotateFactorX -= 0.01f;
        }

        if (GUI.RepeatButton(new Rect(120 * scale, 10 * scale, 50 * scale, 50 * scale), "+"))
        {
            m_setting[m_cameraType].rotateFactorX += 0.01f;
        }

        if (GUI.RepeatButton(new Rect(20 * scale, 75 * scale, 50 * scale, 50 * scale), "-"))
        {
            decT -= 0.01f;
        }

        if (GUI.RepeatButton(new Rect(120 * scale, 75 * scale, 50 * scale, 50 * scale), "+"))
        {
            decT += 0.01f;
        }

        if (GUI.RepeatButton(new Rect(20 * scale, 140 * scale, 50 * scale, 50 * scale), "-"))
        {
            rotateMaxSpeedX -= 0.01f;
        }

        if (GUI.RepeatButton(new Rect(120 * scale, 140 * scale, 50 * scale, 50 * scale), "+"))
        {
            rotateMaxSpeedX += 0.01f;
        }

        if (GUI.RepeatButton(new Rect(20 * scale, 205 * scale, 50 * scale, 50 * scale), "-"))
        {
            rotateReleaseLimiteX -= 0.01f;
        }

        if (GUI.RepeatButton(new Rect(120 * scale, 205 * scale, 50 * scale, 50 * scale), "+"))
        {
            rotateReleaseLimiteX += 0.01f;
        }

        if (GUI.RepeatButton(new Rect(20 * scale, 270 * scale, 50 * scale, 50 * scale), "-"))
        {
            rotateReleaseMinX -= 0.01f;
        }

        if (GUI.RepeatButton(new Rect(120 * scale, 270 * scale, 50 * scale, 50 * scale), "+"))
        {
            rotateReleaseMinX += 0.01f;
        }
    }

    /// <summary>
    /// 摄像机调整
    /// </summary>
    void showAdjust()
    {
        // Full tuning panel. A four-way toolbar picks what the arrow buttons change through
        // xchange and ychange, and reset restores the Start snapshot. Each "+" and number pair
        // saves and restores pose, FOV, yaw factor and decT.
        GUI.Label(new Rect(200 * scale, 80 * scale, 1000, 20), "pos" + Camera.main.transform.position.ToString(), m_style);
        GUI.Label(new Rect(200 * scale, 110 * scale, 1000, 20), "rot" + Camera.main.transform.rotation.eulerAngles.ToString() + " fov:" + Camera.main.fieldOfView, m_style);
        GUI.Label(new Rect(200 * scale, 140 * scale, 1000, 20), "Vf:" + currentSetting.rotateFactorX + " decT:" + decT
        + " V:" + rotateSpeedX, m_style);

        toolbarInt = GUI.Toolbar(new Rect(30 * scale, 30 * scale, 400 * scale, 40 * scale),toolbarInt, toolbarStrings);

        if (GUI.RepeatButton(new Rect(30 * scale, 130 * scale, 50 * scale, 50 * scale), "-"))
        {
            xchange(false);
        }

        if (GUI.RepeatButton(new Rect(130 * scale, 130 * scale, 50 * scale, 50 * scale), "+"))
        {
            xchange(true);
        }

        if (GUI.RepeatButton(new Rect(80 * scale, 80 * scale, 50 * scale, 50 * scale), "+"))
        {
            ychange(true);
        }

        if (GUI.RepeatButton(new Rect(80 * scale, 180 * scale, 50 * scale, 50 * scale), "-"))
        {
            ychange(false);
        }

        if (GUI.Button(new Rect(440 * scale, 30 * scale, 90 * scale, 40 * scale), "reset"))
        {
            transform.position = initCamera.Pos;
            transform.rotation = initCamera.Rotation;
            Camera.main.fieldOfView = initCamera.Fov;
            m_setting[m_cameraType].rotateFactorX = initCamera.initrf;
            decT = initCamera.initdec;
        }

        if (GUI.RepeatButton(new Rect(130 * scale, 230 * scale, 50 * scale, 50 * scale), "+"))
        {
            m_csave[0].Pos = transform.position;
            m_csave[0].Rotation = transform.rotation;
            m_csave[0].Fov = Camera.main.fieldOfView;

            m_csave[0].initrf = currentSetting.rotateFactorX;
            m_csave[0].initdec = decT;
        }

        if (GUI.RepeatButton(new Rect(20 * scale, 230 * scale, 50 * scale, 50 * scale), "1"))
        {
            transform.position = m_csave[0].Pos;
            transform.rotation = m_csave[0].Rotation;
            Camera.main.fieldOfView = m_csave[0].Fov;
            m_setting[m_cameraType].rotateFactorX = m_csave[0].initrf;
            decT = m_csave[0].initdec;
        }

        if (GUI.RepeatButton(new Rect(130 * scale, 290 * scale, 50 * scale, 50 * scale), "+"))
        {
            m_csave[1].Pos = transform.position;
            m_csave[1].Rotation = transform.rotation;
            m_csave[1].Fov = Camera.main.fieldOfView;

            m_csave[1].initrf = currentSetting.rotateFactorX;
            m_csave[1].initdec = decT;
        }

        if (GUI.RepeatButton(new Rect(20 * scale, 290 * scale, 50 * scale, 50 * scale), "2"))
        {
            transform.position = m_csave[1].Pos;
            transform.rotation = m_csave[1].Rotation;
            Camera.main.fieldOfView = m_csave[1].Fov;

            m_setting[m_cameraType].rotateFactorX = m_csave[1].initrf;
            decT = m_csave[1].initdec;
        }

        if (GUI.RepeatButton(new Rect(130 * scale, 350 * scale, 50 * scale, 50 * scale), "+"))
        {
            m_csave[2].Pos = transform.position;
            m_csave[2].Rotation = transform.rotation;
            m_csave[2].Fov = Camera.main.fieldOfView;

            m_csave[2].initrf = currentSetting.rotateFactorX;
            m_csave[2].initdec = decT;
        }

        if (GUI.RepeatButton(new Rect(20 * scale, 350 * scale, 50 * scale, 50 * scale), "3"))
        {
            transform.position = m_csave[2].Pos;
            transform.rotation = m_csave[2].Rotation;
            Camera.main.fieldOfView = m_csave[2].Fov;

            m_setting[m_cameraType].rotateFactorX = m_csave[2].initrf;
            decT = m_csave[2].initdec;
        }
    }
    private int toolbarInt;
    private string[] toolbarStrings = new string[]
    {
		"Hmove","H&Fov","Rot","V&Dec",
	};
    void xchange(bool plus)
    {
        // Horizontal buttons by toolbar index: pan sideways, FOV, yaw, or inertia time.
        if (toolbarInt == 0)
            MoveCameraHorizonX(plus);
        if(toolbarInt == 1)
            ChangeFov(plus);
        if(toolbarInt == 2)
            ChangeRotX(plus);
        if(toolbarInt == 3)
            changeDec(plus);
    }

    void ychange(bool plus)
    {
        // Vertical buttons by toolbar index: pan forward, height, pitch, or yaw factor.
        if(toolbarInt == 0)
            MoveCameraHorizonY(plus);
        if (toolbarInt == 1)
            ChangeHeight(plus);
        if (toolbarInt == 2)
            ChangeRotY(plus);
        if (toolbarInt == 3)
            changeRotateSpeed(plus);
    }

    bool showadjust = false;

    /// <summary>
    /// 切换摄像机
    /// </summary>
    /// <param name="args"></param>
    void SwitchCamera(params object[] args)
    {
        // args[0] must be a boxed int naming the view, 0 or 1; asking for the current one does
        // nothing. The live camera and rig local transforms are stored into the old entry first.
        // After the index changes, the new entry's rig transform, camera transform and FOV are
        // restored.
        int tp = (int)args[0];
        if (tp == m_cameraType)
            return;
        m_setting[m_cameraType].position = Camera.main.transform.localPosition;
        m_setting[m_cameraType].rotation = Camera.main.transform.localRotation;
        m_setting[m_cameraType].forward = Camera.main.transform.forward;
        m_setting[m_cameraType].parent_position = transform.localPosition;
        m_setting[m_cameraType].parent_rotation = transform.localRotation;
        m_setting[m_cameraType].parent_forward = transform.forward;

        m_cameraType = tp;
        
        transform.localPosition = currentSetting.parent_position;
        transform.localRotation = currentSetting.parent_rotation;
        transform.forward = currentSetting.parent_forward;

        Camera.main.transform.localPosition = currentSetting.position;
        Camera.main.transform.localRotation = currentSetting.rotation;
        Camera.main.transform.forward = currentSetting.forward;

        Camera.main.fieldOfView = currentSetting.fov;
        
        
    }

    /// <summary>
    /// 手动控制摄像机(位置，大小，角度)
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>

    void MoveCamera(float x, float y)
    {
        // Every drag goes to the lift-and-rotate handler.
        MoveCameraLiftAndRotate(x, y);
    }

    void PushReleaseSpeed(float speed)
    {
        // Sliding window of the last k_cacheMoveCount (3) yaw samples; when it is full the oldest
        // sample is dropped.
        if (m_moveCacheList.Count < k_cacheMoveCount)
        {
            m_moveCacheList.Add(speed);
        }
        else
        {
            m_moveCacheList.RemoveAt(0);
            m_moveCacheList.Add(speed);
        }
    }

    float GetAveReleaseSpeed()
    {
        // Mean of the window clamped to ±rotateReleaseLimiteX, or 0 when empty. For example, [3,
        // 6, 9] gives 6 and [10, 10, 10] gives 8.
        if (m_moveCacheList.Count == 0)
            return 0;
        float result = 0;
        foreach (float value in m_moveCacheList)
        {
            result += value;
        }
        return Mathf.Clamp(result / m_moveCacheList.Count, -rotateReleaseLimiteX, rotateReleaseLimiteX);
    }

    float GetSpeedFactor(float lerpFactor)
    {
        // Yaw gain: the near and far curves are sampled at the rig's pitch in degrees. They are
        // blended by where FOV sits between minAutoFov and maxFov, mapped through a third curve
        // and clamped to 0–1, and the result is doubled.
        float nearFactor = m_cameraCitySetting.normalRotFactorNear.Evaluate(lerpFactor);
        float farFactor = m_cameraCitySetting.normalRotFactorFar.Evaluate(lerpFactor);

        float distanceLerp = (Camera.main.fieldOfView - currentSetting.minAutoFov) / (currentSetting.maxFov - currentSetting.minAutoFov);
        float distanceFactor = m_cameraCitySetting.m_rotaFactorLerp.Evaluate(distanceLerp);
        distanceFactor = Mathf.Clamp01(distanceFactor);
        float result = Mathf.Lerp(nearFactor, farFactor, distanceFactor);
        result *= 2;
        return result;
    }

    void MoveCameraLiftAndRotate(float x, float y)   //上下左右
    {
        isrotate = true;
        // Drags are classed by pixel slope, comparing |y·H| with |x·W|. Below rotFactor it is yaw
        // only, above moveFactor pitch only, and in between both. With W 1280, H 720, x 0.5 and y
        // 0.2: 144 < 0.364×640 ≈ 233, so yaw only.
        if (Mathf.Abs(y * Screen.height) < currentSetting.rotFactor * Mathf.Abs(x * Screen.width))
        {
            float eulerX = transform.eulerAngles.x;
            // Pure yaw uses the curve gain. 80% of the step is pushed as a release sample, and the
            // window average becomes the release speed.
            rotateSpeedX = GetSpeedFactor(eulerX) * x * currentSetting.rotateFactorX;
            PushReleaseSpeed(rotateSpeedX * 0.8f);
            releaseSpeedX = GetAveReleaseSpeed();

            rotateSpeedY = 0;
            releaseSpeedY = 0;
        }
        else if (Mathf.Abs(y * Screen.height) > currentSetting.moveFactor * Mathf.Abs(x * Screen.width))
        {
            // Pure pitch: the release speed is this frame's step, and the yaw window is cleared.
            rotateSpeedY = y * currentSetting.rotateFactorY;
            releaseSpeedY = rotateSpeedY;

            rotateSpeedX = 0;
            releaseSpeedX = 0;

            m_moveCacheList = new List<float>();
        }
        else
        {
            // Mixed drag: yaw without the curve gain, plus pitch.
            rotateSpeedX = currentSetting.rotateFactorX * x;
            PushReleaseSpeed(rotateSpeedX * 0.8f);
            releaseSpeedX = GetAveReleaseSpeed();
            
            rotateSpeedY = y * currentSetting.rotateFactorY;
            releaseSpeedY = rotateSpeedY;
        }

    }

    void MoveCameraHorizonY(bool plus)      //做平行镜头的移动
    {
        // Pans 0.1 world units along forward flattened onto x-z.
        Vector3 temp = transform.forward;

        temp.Set(temp.x, 0, temp.z);
        temp.Normalize();

        temp *= 0.1f;

        if (plus)
            transform.Translate(temp, Space.World);
        else
            transform.Translate(-temp, Space.World);
    }

    void MoveCameraHorizonX(bool plus)      //做平行镜头的移动
    {
        Vector3 forward = transform.forward;

        Vector3 temp = Vector3.zero;

        // (forward.z, 0, -forward.x) is forward turned 90° in the x-z plane; for example, forward
        // (0,0,1) gives (1,0,0).
        temp.Set(forward.z, 0, -forward.x);
        temp.Normalize();

        temp *= 0.1f;

        if (plus)
            transform.Translate(temp, Space.World);
        else
            transform.Translate(-temp, Space.World);
    }

    void ChangeFov(bool plus)  //做变焦镜头的移动
    {
        // plus narrows the FOV by 0.1°, zooming in.
        if (plus)
            Camera.main.fieldOfView -= 0.1f;
        else
            Camera.main.fieldOfView += 0.1f;
    }

    void ChangeHeight(bool plus)    //高度上下移动
    {
        Vector3 temp = new Vector3(0, 0.1f, 0);

        if (plus)
            transform.Translate(temp, Space.World);
        else
            transform.Translate(-temp, Space.World);
    }

    void ChangeRotX(bool plus)     //改变摄像机x平行面旋转
    {
        if (plus)
            transform.Rotate(0, 0.1f, 0, Space.World);
        else
            transform.Rotate(0, -0.1f, 0, Space.World);
    }

    void ChangeRotY(bool plus)     //改变摄像机面向竖直面的旋转面旋转
    {
        // Local pitch: plus rotates by -0.1°, tilting the view up.
        if (plus)
            transform.Rotate(-0.1f, 0, 0);
        else
            transform.Rotate(0.1f, 0, 0);
    }

    void changeRotateSpeed(bool plus)       //旋转速度系数
    {
        if (plus)
            m_setting[m_cameraType].rotateFactorX +=  0.02f;
        else
            m_setting[m_cameraType].rotateFactorX -= 0.02f;
    }

    void changeDec(bool plus)       //旋转速度衰减系数
    {
        if (plus)
            decT += 0.01f;
        else
            decT -= 0.01f;
    }

    Camera m_cameraInside;
    Camera m_cameraOutside;
    LuaMono typeTrans;
    /// <summary>
    /// Index into m_setting: 0 for the inside view, 1 for the outside view.
    /// </summary>
    int m_cameraType = 0;
    int m_stopkeep = 0;

    CameraInfo[] m_csave = new CameraInfo[3];

    int m_stopF = 2;

    void AdjustCameraFov(float scale)   //调节视角变化幅度，参数为FOV基本值修改数值
    {
        float step;


        // FOV from a pinch ratio, added to the FOV at pinch start. The step is (1−scale)/0.06, or
        // /0.04 when scale < 1, so pinching in widens faster. For example, 0.9 gives +2.5° and
        // 1.12 gives −2°. The result is clamped to the current view's range.
        step = (1 - scale) / 0.06f;

        if (scale < 1)
        {
            step = (1 - scale) / 0.04f;
        }


        Camera.main.fieldOfView = fovThisFrame + step;

        Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, m_setting[m_cameraType].minFov, m_setting[m_cameraType].maxFov);
    }

    void AdjustCameraFovByScaleDis(float scaledis)   //调节视角变化幅度，参数为FOV基本值修改数值
    {
        // step = −scaledis·130/Screen.height. For example, +72 on a 720-high screen gives −13°,
        // zooming in.
        float step = -scaledis * 26  *5 / Screen.height;		
        //步子越大，缩放边越激烈，摄像机速度越快

        Camera.main.fieldOfView += step;

        // The city-switch test uses the unclamped FOV. Going past maxFov in view 0, or below
        // minFov in view 1, calls SwitchCity on the Lua CSBuildingMgr table.
        if (!DebugTest.k_disableCitySwitch)
        {
            if (m_cameraType == 0)
            {
                if (Camera.main.fieldOfView > m_setting[m_cameraType].maxFov)
                {
                    LuaScriptManager.instance.GetLuaTable("CSBuildingMgr").CallVoidFunction("SwitchCity");
                }
            }
            else
            {
                if (Camera.main.fieldOfView < m_setting[m_cameraType].minFov)
                {
                    LuaScriptManager.instance.GetLuaTable("CSBuildingMgr").CallVoidFunction("SwitchCity");
                }
            }
        }
        Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, m_setting[m_cameraType].minFov, m_setting[m_cameraType].maxFov);
    }

    void AdjustRot(float y)
    {

        // Pitch turns 2.6° per unit of input; if eulerAngles.x then lies outside [minYAngle,
        // maxYAngle], it is set to the bound, with y and z rounded to two decimals.
        float step = y * 2.6f;

        transform.Rotate(step, 0, 0);
        float pitch = transform.eulerAngles.x;
        
        Vector3 tempRot = transform.eulerAngles;

        if (pitch > currentSetting.maxYAngle)
        {
            tempRot = new Vector3(currentSetting.maxYAngle, (float)System.Math.Round(tempRot.y, 2), (float)System.Math.Round(tempRot.z, 2));
            transform.eulerAngles = tempRot;
        }
        else if (pitch < currentSetting.minYAngle)
        {
            tempRot = new Vector3(currentSetting.minYAngle, (float)System.Math.Round(tempRot.y, 2), (float)System.Math.Round(tempRot.z, 2));
            transform.eulerAngles = tempRot;
        }

    }

    /// <summary>
    /// Frame counter and flag for the automatic move. While the flag is set, touch handling and
    /// manual rotation are skipped.
    /// </summary>
    int m_autoMoveCounter;
    bool m_isAutoMove;

    void UpdateAutoMove()
    {
        if (!m_isAutoMove)
            return;

        // The move ends when autoMoveFrame frames have run or there is nothing to turn. Selection
        // moves report the building, and script Goto moves only re-enable 3D touch. The selection
        // flag then returns to true.
        if (m_autoMoveCounter >= currentSetting.autoMoveFrame || (forceRotateAngle == 0 && forceUpDownAngle == 0))
        {
            m_isAutoMove = false;
            if (m_isSelectBuilding)
            {
                SelectBuildingOver();
            }
            else
            {
                isForceUpDown = false;
                Common.g_b3DTouch = true;
            }
            m_isSelectBuilding = true;
        }
        else
        {
            //rotate

            if (forceRotateAngle != 0)
            {
                // Each frame applies 1/autoMoveFrame of the yaw, so 40° over 8 frames is 5° a
                // frame. forceUpDownAngle is already a per-frame value.
                if (rotateAxis != null)
                {
                    Vector3 pivot = Vector3.zero;
                    pivot.Set(rotateAxis.position.x, 0, rotateAxis.position.z);
                    transform.RotateAround(pivot, rotateAxis.up, forceRotateAngle / currentSetting.autoMoveFrame);
                }
                else
                {
                    transform.RotateAround(Vector3.zero, Vector3.up, forceRotateAngle / currentSetting.autoMoveFrame);
                }
            }
            if (forceUpDownAngle != 0)
            {
                Vector3 euler = transform.eulerAngles;
                transform.rotation = Quaternion.Euler(new Vector3(euler.x + forceUpDownAngle, euler.y, euler.z));
            }
            m_autoMoveCounter++;
        }

    }

    void MoveToSelectBuilding(Vector3 buildingpos)
    {
        m_selectBuildingPos = buildingpos;
        Vector2 posTarget = new Vector2(buildingpos.x, buildingpos.z);
        // Targets within about 0.32 units of the world origin in x-z (squared distance 0.1) get no
        // turn, so the move ends at once.
        if (posTarget.sqrMagnitude < 0.1f)
        {
            forceRotateAngle = 0;
            forceUpDownAngle = 0;
        }
        else
        {
            if (IsSelectObjectNotRot() == false)
            {
                Vector2 posOri = Vector2.zero;
                if (rotateAxis != null)
                {
                    posOri.Set(rotateAxis.position.x, rotateAxis.position.z);
                }
                Vector2 posShot = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
                // Yaw is the angle between camera and target around the pivot. Its sign comes from
                // the z of the cross product of the raw positions, so it is taken about the world
                // origin.
                forceRotateAngle = Vector2.Angle(posShot - posOri, posTarget - posOri);
                
                if (Vector3.Cross(posShot, posTarget).z > 0)
                {
                    forceRotateAngle = -forceRotateAngle;
                }
            }
            else
            {
                forceRotateAngle = 0;
            }

            // Pitch is derived with this yaw already applied.
            LookUpOrDownObliqueToSelect(m_selectBuildingPos);
        }

        m_autoMoveCounter = 0;
        m_isAutoMove = true;
    }
    Vector3 m_selectBuildingPos = Vector3.zero;

    /// <summary>
    /// Stepwise alternative using the same yaw. UpdateForceRotate spreads it over forceRotateFrame
    /// frames, then LookUpOrDownToSelect and UpdateForceUpDown handle pitch.
    /// </summary>
    void RotateToSelectBuilding(Vector3 buildingpos)
    {
        m_selectBuildingPos = buildingpos;
        Vector2 posTarget = new Vector2(buildingpos.x, buildingpos.z);
        if (posTarget.sqrMagnitude < 0.1f)
        {
            forceRotateAngle = 0;
        }
        else
        {
            Vector2 posOri = Vector2.zero;
            if (rotateAxis != null)
            {
                posOri.Set(rotateAxis.position.x, rotateAxis.position.z);
            }
            Vector2 posShot = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
            forceRotateAngle = Vector2.Angle(posShot - posOri, posTarget - posOri);
            if (Vector3.Cross(posShot, posTarget).z > 0)
            {
                forceRotateAngle = -forceRotateAngle;
            }
        }
        StartForceRotate();
    }

    bool m_isSelectBuilding = true;

    /// <summary>
    /// Total yaw for a move in degrees. forceUpDownAngle below is per frame.
    /// </summary>
    float forceRotateAngle = 0;
    int forceRotateFrame = 4;
    int forceRotateNow = 0;
    bool isForceRotate;

    void StartForceRotate()
    {
        isForceRotate = true;
        forceRotateNow = 0;
    }

    float forceUpDownAngle = 0;
    int forceUpDownFrame = 4;
    int forceUpDownNow = 0;
    bool isForceUpDown;

    void StartForceUpDown()
    {
        isForceUpDown = true;
        forceUpDownNow = 0;
    }

    void UpdateForceRotate()
    {
        if (!isForceRotate)
            return;

        // Applies forceRotateAngle/forceRotateFrame each frame (4 frames), then starts the pitch
        // phase.
        if (forceRotateAngle == 0 || forceRotateNow >= forceRotateFrame)
        {
            isForceRotate = false;
            LookUpOrDownToSelect(m_selectBuildingPos);
        }
        else
        {
            if (rotateAxis != null)
            {
                Vector3 pivot = Vector3.zero;
                pivot.Set(rotateAxis.position.x, 0, rotateAxis.position.z);
                transform.RotateAround(pivot, rotateAxis.up, forceRotateAngle / forceRotateFrame);
            }
            else
            {
                transform.RotateAround(Vector3.zero, Vector3.up, forceRotateAngle / forceRotateFrame);
            }
            forceRotateNow++;
        }
    }
    void SelectBuildingOver()
    {
        Vector3 viewPos = Camera.main.WorldToViewportPoint(selectObj.transform.position);
        if (selectObj.name.Length >= 5)
            LuaMessageMgr.SendMessage("FocusOnBuilding", selectObj.name.Substring(5) + '\u0001' + viewPos.x + '\u0001' + viewPos.y);
        m_isSelectBuilding = true;
        isForceUpDown = false;
        Common.g_b3DTouch = true;
    }

    void UpdateForceUpDown()
    {
        if (!isForceUpDown)
            return;

        // Adds forceUpDownAngle to pitch for forceUpDownFrame frames, then finishes the same way
        // as UpdateAutoMove.
        if (forceUpDownAngle == 0 || forceUpDownNow >= forceUpDownFrame)
        {
            if (m_isSelectBuilding)
            {
                SelectBuildingOver();
            }
            else
            {
                isForceUpDown = false;
                Common.g_b3DTouch = true;
            }
            m_isSelectBuilding = true;
        }
        else
        {
            Vector3 euler = transform.eulerAngles;
            transform.rotation = Quaternion.Euler(new Vector3(euler.x + forceUpDownAngle, euler.y, euler.z));
            forceUpDownNow++;
        }
    }

    void LookUpOrDownToSelect(Vector3 buildingpos)
    {
        // Height 0 becomes 0.01 so the division below cannot be by zero.
        if (buildingpos.y == 0)
            buildingpos.y = 0.01f;
        Ray midRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        float midmulti = (0 - midRay.origin.y) / midRay.direction.y;
        float tarx = midRay.origin.x + midRay.direction.x * midmulti;
        float tarz = midRay.origin.z + midRay.direction.z * midmulti;
        Vector3 tarpos = new Vector3(tarx, 0, tarz);

        Vector3 shotpos = GameUtils.GetVector3NoHeight(Camera.main.transform.position);
        float mdist = (tarpos - shotpos).magnitude;


        float odist = (Vector3.zero - shotpos).magnitude;
        float dist = (GameUtils.GetVector3NoHeight(buildingpos) - shotpos).magnitude;

        // Target pitch is the angle from the camera down to the building top: dist2 =
        // dist/(camY/by − 1) makes atan(by/dist2) equal atan((camY − by)/dist). With camY 10, by 2
        // and dist 16, dist2 is 4 and the angle ≈ 26.6°. The clamped angle minus the current pitch
        // is split over autoMoveFrame.
        float dist2 = dist / (Camera.main.transform.position.y / buildingpos.y - 1);
        float angle2 = Mathf.Atan(buildingpos.y / dist2) * Mathf.Rad2Deg;
        angle2 = Mathf.Clamp(angle2, currentSetting.minYAngle, currentSetting.maxYAngle);

        forceUpDownAngle = (angle2 - Camera.main.transform.eulerAngles.x) / currentSetting.autoMoveFrame;

        StartForceUpDown();
    }

    void LookUpOrDownObliqueToSelect(Vector3 buildingpos)
    {
        if (buildingpos.y == 0)
            buildingpos.y = 0.01f;
        Ray midRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        float midmulti = (0 - midRay.origin.y) / midRay.direction.y;
        float tarx = midRay.origin.x + midRay.direction.x * midmulti;
        float tarz = midRay.origin.z + midRay.direction.z * midmulti;
        Vector3 tarpos = new Vector3(tarx, 0, tarz);

        // The rig is first rotated by the full pending yaw, so distance is measured from where the
        // camera will end. It is rotated back afterwards, leaving the transform unchanged.
        if (forceRotateAngle != 0)
        {
            if (rotateAxis != null)
            {
                Vector3 pivot = Vector3.zero;
                pivot.Set(rotateAxis.position.x, 0, rotateAxis.position.z);
                transform.RotateAround(pivot, rotateAxis.up, forceRotateAngle);
            }
            else
            {
                transform.RotateAround(Vector3.zero, Vector3.up, forceRotateAngle);
            }
        }

        Vector3 shotpos = GameUtils.GetVector3NoHeight(Camera.main.transform.position);
        float mdist = (tarpos - shotpos).magnitude;


        float odist = (Vector3.zero - shotpos).magnitude;
        float dist = (GameUtils.GetVector3NoHeight(buildingpos) - shotpos).magnitude;

        float dist2 = dist / (Camera.main.transform.position.y / buildingpos.y - 1);
        float angle2 = Mathf.Atan(buildingpos.y / dist2) * Mathf.Rad2Deg;
        angle2 = Mathf.Clamp(angle2, currentSetting.minYAngle, currentSetting.maxYAngle);

        forceUpDownAngle = (angle2 - Camera.main.transform.eulerAngles.x) / currentSetting.autoMoveFrame;
        if (forceRotateAngle != 0)
        {
            if (rotateAxis != null)
            {
                Vector3 pivot = Vector3.zero;
                pivot.Set(rotateAxis.position.x, 0, rotateAxis.position.z);
                transform.RotateAround(pivot, rotateAxis.up, -forceRotateAngle);
            }
            else
            {
                transform.RotateAround(Vector3.zero, Vector3.up, -forceRotateAngle);
            }
        }
    }

    void FoldCDBar()
    {
        // Sent on every drag or pinch frame.
        LuaMessageMgr.SendMessage("FoldCDBar", string.Empty);
    }

    bool isMouseMove;

    private const int k_cacheMoveCount = 3;
    private List<float> m_moveCacheList = new List<float>();

    const bool k_useAnimCurve = true;
    const bool k_debug = false;

    /// <summary>
    /// One entry per view; currentSetting reads and writes m_setting[m_cameraType].
    /// </summary>
    private CityCameraData[] m_setting = new CityCameraData[2];

    private CityCameraData currentSetting
    {
        get
        {
            return m_setting[m_cameraType];
        }
        set
        {
            m_setting[m_cameraType] = value;
        }
    }
}
/// <summary>
/// 摄像机变更信息类
/// </summary>
public class CameraInfo
{
    /// <summary>
    /// Pose snapshot for debug reset and save slots; initrf and initdec hold the yaw factor and
    /// decT.
    /// </summary>
    public Vector3 Pos, Forward;
    public Quaternion Rotation;
    public float Fov;
    public float initrf, initdec;
}
