/*
 * Moves the world-map camera from touch input and from requested jumps. UpdateTouch runs each
 * frame and turns one-finger drags into moveDir and moveSpeed, pinches into zoom steps through
 * typeTrans, and taps into tile or ship selection. UpdateCameraMove then applies the movement,
 * lets it glide to a stop after release, keeps it inside the map coordinate limits, and refreshes
 * the ocean tiles, the focused base and the coordinate message. MoveToPosition sets a target that
 * FixedUpdate lerps toward; touch is ignored until the camera arrives and "CameraReady" is sent.
 * Start must run DoInit before SetParam, because DoInit assigns typeTrans and SetParam writes into
 * it.
 */
using UnityEngine;
using System;
using Prj303.Control;

public class CameraControlWorld : MonoBehaviour
{
	/// <summary>
	/// Multiplier from drag length to moveSpeed in MoveCameraHorizon; the default is 4.
	/// </summary>
	public float horizonFactor;

	public LayerMask cullingLayer;
	/// <summary>
	/// Length of the glide after release: tnow is reset to this value when the finger lifts, and
	/// the glide ends when tnow runs down to zero.
	/// </summary>
	public float decT;
	
	/// <summary>
	/// World distance moved along moveDir per frame; zero means no drag and no glide.
	/// </summary>
	public float moveSpeed;
	/// <summary>
	/// Speed at the start of the glide, taken as moveSpeed times m_releaseFactor on each drag;
	/// MoveCamera zeroes it while a type transition runs.
	/// </summary>
	public float releaseSpeed;
	private Vector3 moveDir;
	/// <summary>
	/// Seconds left in the glide, counted down in UpdateCameraMove; zero while a finger is down, so
	/// the drag speed is not decayed.
	/// </summary>
	public float tnow = 0.0f;
	
	/// <summary>
	/// Zoom-compensating offset set by TransTypeControl; UpdateCameraMove applies it once and then
	/// clears it.
	/// </summary>
	private Vector3 cameraTransMove;
	
	public Transform ocean_map;
	private CreateOceanTile oceanTileControl;
	public CameraTypeTransWorld typeTrans;

	private Camera farCamera;
	public bool isNewTouch = true;

	private int m_stopkeep = 0;
	private int m_stopF = 3;
	
	private GameObject tileSelected;
	private Vector3 m_tileScale;
	
	private bool isMouseMove = false;
	
	public GameObject grid;
	
	/// <summary>
	/// Screen pixel that zoom stays anchored on; it starts at the screen centre and is replaced by
	/// the two-finger centre during a pinch.
	/// </summary>
	private Vector2 multiTouchCenterPos;

	/// <summary>
	/// Half-extents of the box, along the battle camera's flat right and forward axes, that
	/// LimitCameraInBattle keeps the main camera inside.
	/// </summary>
	private Vector2 m_inBattleLimit;

	/// <summary>
	/// Fixed steps counted during a jump: the jump snaps to its target after 15 steps and stops
	/// waiting for ocean tiles after 60.
	/// </summary>
	private int m_freshCount = 0;

	public Transform m_inBattleCamera;
	
	private Vector3 m_targetPos;
	public bool m_isMoving = false;
	/// <summary>
	/// Makes FixedUpdate move the ocean buffer only once per jump, the first time the camera is
	/// within 0.5 units of the target.
	/// </summary>
	private bool m_needUpdate = false;

	public bool m_popTroopInfo = false;
	public Vector2 m_popTroopPos;

	private Vector3 m_oldPos = Vector3.zero;
	private int m_fixedCount = 0;
	
	private GameObject m_battle_sea;
	public bool isInitDone = false;

	public float m_releaseFactor;
	public float m_releaseSmooth;
	public float m_xScale;
	public float m_yScale;

	void SetParamDefault() {
		horizonFactor = 4f;
		decT = 1f;
		m_releaseFactor = 0.7f;
		m_releaseSmooth = 1.5f;
		m_xScale = 3f;
		m_yScale = 5f;
		typeTrans.m_liftfactor = 0.8f;
	}

	/// <summary>
	/// A CameraCitySetting with a nonzero speedHori counts as configured, and all its values are
	/// copied. Otherwise, including when the component is missing, the fixed defaults are used.
	/// speedHori itself only serves as that check.
	/// </summary>
	public void SetParam()
	{
		CameraCitySetting camSetting = gameObject.GetComponent<CameraCitySetting>();
		if(camSetting == null || camSetting.speedHori == 0) {
			SetParamDefault();
		} else {
			horizonFactor = camSetting.horizonFactor;
			typeTrans.m_movefactor[2] = camSetting.normalFactor;//普通->highcity
			typeTrans.m_movefactor[1] = camSetting.normalFactor;//近景
			typeTrans.m_movefactor[0] = camSetting.battleFactor;//近战
			decT = camSetting.decTime;
			m_releaseFactor = camSetting.releaseFactor;
			m_releaseSmooth = camSetting.releaseSmooth;
			m_xScale = camSetting.xScale;
			m_yScale = camSetting.yScale;
			typeTrans.m_liftfactor = camSetting.zoomFactor;
		}
	}
	
    void Start()
    {
		m_oldPos = transform.position;
		m_freshCount = 0;
		
		DoInit ();
		SetParam();
    }
	
	void DoInit()
	{
		// The tile marker is created only outside scenes whose name contains "worldmap";
		// SelectTile returns before it uses the marker in those scenes.
		if (!Application.loadedLevelName.Contains("worldmap"))
		{
			tileSelected = Instantiate(TerrainManager.getInstance().GetMapParticlePrefabByName("TileSelected")) as GameObject;
			m_tileScale = tileSelected.transform.localScale;
			GameUtils.SetVisible(tileSelected, false);
		}
		
		typeTrans = this.GetComponent<CameraTypeTransWorld>();
		
		farCamera = typeTrans.CameraHigh.GetComponent<Camera>();
		
		GameObject go = GameObject.Find("sea_map");
		if(go != null)
		{
		  	oceanTileControl = go.GetComponent<CreateOceanTile>();
		}
		
		initOceanTile();

		Camera.main.cullingMask = (int) cullingLayer;
		moveSpeed = 0f;
		releaseSpeed = 0f;
		moveDir = Vector3.zero;
		m_stopkeep = 0;
		isMouseMove = false;
		
		m_inBattleLimit = new Vector2(1, 1);
		
		// In the tutorial map battle, the initial flight to the player's city and the ocean init
		// flag are skipped.
		if(TutorialMgr.getInstance().isInTutorialMapBattle()) {
			return;
		}
		
		// The role position packs the coordinate as x * 10000 + y; for example, 1230456 gives x
		// 123 and y 456.
		int mycity_X = RoleMgr.CurrentRole.pos / 10000;
		int mycity_Y = RoleMgr.CurrentRole.pos % 10000;
		
		MoveToMyCity(new Vector2(mycity_X, mycity_Y));
		oceanTileControl.isInitDone = true;
	}
	
	/// <summary>
	/// Runs before Start, so WorldMapConfig.mainCamera and the zoom anchor are ready before DoInit.
	/// </summary>
	void Awake()
	{
		WorldMapConfig.mainCamera = GameObject.Find("MainCamera").transform;
		multiTouchCenterPos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		cameraTransMove = new Vector3();
	}
	
	/// <summary>
	/// Centres the first ocean buffer on where the far camera's view centre meets the sea plane.
	/// </summary>
	void initOceanTile()
	{
		Vector3 pos = CalcSeaLevelPosFar();

		if (oceanTileControl != null)
			oceanTileControl.CreateOceanBuffer(pos.x,pos.z);
	}

	
	// Update is called once per frame
	void Update ()
	{
		UpdateTouch();
		UpdateCameraMove();
	}

	/// <summary>
	/// Drives a jump started by MoveToPosition. Each fixed step covers 60% of the remaining gap, so
	/// 100 units shrink to 40, 16 and then 6.4. The jump finishes once the camera is within 0.1
	/// units of the target.
	/// </summary>
	void FixedUpdate()
	{
		bool forceExitLoadword = false;
		
		if(!m_isMoving)
			return;
		
		if(m_isMoving)
		{
			transform.position = Vector3.Lerp(transform.position, m_targetPos, 0.6f);
			
			WorldMapMgr.getInstance().UpdateIconWarPos();
		}
		
		if(Vector3.Distance(transform.position, m_targetPos) < 0.5f && m_needUpdate)
		{
			UpdateOceanBuffer(this);
			
			m_needUpdate = false;
		}
		
		// While WorldMapMgr reports ocean tiles still loading, the jump waits, for at most 60
		// steps; reaching 60 marks a forced exit.
		if(WorldMapMgr.getInstance().isLoadOceanTile != 0 && m_freshCount < 60)
		{
			m_freshCount += 1;
			return;
		}
		
		if(m_freshCount >= 60) 
			forceExitLoadword = true;
		
		// From step 15 on, the camera jumps straight to the target instead of lerping.
		if (m_freshCount >= 15) 
		{
			transform.position = m_targetPos;
		} 
		
		if((Vector3.Distance(transform.position, m_targetPos) < 0.1f) && m_isMoving)
		{			
			m_isMoving = false;
			m_freshCount = 0;

			// Tells Lua whether the jump ended normally ("1") or after the load wait ran out
			// ("2").
			if(forceExitLoadword)
				LuaMessageMgr.SendMessage("CameraReady", "2");
			else
				LuaMessageMgr.SendMessage("CameraReady", "1");
			
			Vector3 middle = CalcSeaLevelPos();
			Vector2 coordinate = WorldMapConfig.PosToCoordinate(middle.x , middle.z);
			UpdateCoordinate(coordinate);
			
			WorldMapMgr.getInstance().UpdateIconWarPos();

			if(m_popTroopInfo)
			{
				WorldMapMgr.getInstance().ProcessFocusOnTroop(m_popTroopPos);
				m_popTroopInfo = false;
			}
		}
		
	}
	
	void PrintCamera()
	{
		Vector3 pos = Camera.main.transform.position;
		Vector3 rot = Camera.main.transform.rotation.eulerAngles;
		
		Debug.Log("pos: x" + pos.x + " y" + pos.y + " z" + pos.z);
		Debug.Log("rot: x" + rot.x + " y" + rot.y + " z" + rot.z);
		
	}
	
	void UpdateOceanBuffer(CameraControlWorld curCamera)
	{
		Vector3 pos = CalcSeaLevelPosFar();
		
		if (oceanTileControl != null)
			oceanTileControl.MoveOceanBuffer(pos.x,pos.z,curCamera);
	}
	
	public void OceanBattleToMap()
	{
		if(m_battle_sea != null){
			Destroy(m_battle_sea);
		}
		oceanTileControl.gameObject.SetActive(true);
	}

	public void OceanMapToBattle()
	{
		oceanTileControl.gameObject.SetActive(false);
		if(Camera.main)
		{
			m_battle_sea = Instantiate(Resources.Load("_GameObject/Water/sea_battle")) as GameObject;
			
			Vector3 offset = new Vector3(Camera.main.transform.position.x + 3f,
				m_battle_sea.transform.position.y, Camera.main.transform.position.z-10f);
			m_battle_sea.transform.position = offset;
		}
	}

	/// <summary>
	/// Intersects the far camera's centre ray with the plane y = 0: dis = -origin.y / direction.y,
	/// so an origin at height 20 with direction.y of -0.5 gives dis 40. The ray must have a nonzero
	/// y component.
	/// </summary>
	Vector3 CalcSeaLevelPosFar()
	{
	    Ray ray = farCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
	    float dis = -ray.origin.y / ray.direction.y;

		float x = ray.origin.x + ray.direction.x * dis;
		float z = ray.origin.z + ray.direction.z * dis;
		
		return new Vector3(x, 0, z);
	}

	/// <summary>
	/// Same intersection as CalcSeaLevelPosFar, but for the main camera's view centre; the map
	/// coordinate shown for the camera is measured from this point.
	/// </summary>
	Vector3 CalcSeaLevelPos()
	{
	    Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
	    float dis = -ray.origin.y / ray.direction.y;

		float x = ray.origin.x + ray.direction.x * dis;
		float z = ray.origin.z + ray.direction.z * dis;
		
		return new Vector3(x, 0, z);
	}

	/// <summary>
	/// Same sea-plane intersection for a screen pixel; the parameter x is reused for the result.
	/// </summary>
	Vector3 CalcSeaLevelPos(float x, float y)
	{
	    Ray ray = Camera.main.ScreenPointToRay(new Vector3(x, y, 0));
	    float dis = -ray.origin.y / ray.direction.y;

		x = ray.origin.x + ray.direction.x * dis;
		float z = ray.origin.z + ray.direction.z * dis;
		
		return new Vector3(x, 0, z);
	}

	/// <summary>
	/// The glide decays quadratically. With decT 1, tnow 0.5 and m_releaseSmooth 1.5, factor is 0.5
	/// and moveSpeed becomes releaseSpeed * 0.25 / 1.5, or one sixth of releaseSpeed.
	/// </summary>
	void UpdateCameraMove()
	{
		if(Camera.main == null) return;
	    Vector3 trans = new Vector3();
		if(moveSpeed != 0)
		{
			if(tnow > 0)
			{
				tnow -= Time.deltaTime;
				if (tnow <= 0.0f)
				{
					tnow = 0.0f;
					moveSpeed = 0.0f;
					moveDir = Vector3.zero;
				}
				else
				{
					float factor = tnow / decT;
					moveSpeed = releaseSpeed * (factor * factor) / m_releaseSmooth;
				}
			}
			
			trans += moveDir * moveSpeed;
		}
		else
		{
			tnow = 0;
		}
		
		float relativeCenterX = 0.5f;
		float relativeCenterY = 0.5f;
		// When a zoom offset is pending, the focus search below is centred on the pinch or scroll
		// point rather than the screen centre.
		if(cameraTransMove.sqrMagnitude > 0.00001f)
		{
			trans += cameraTransMove;
			cameraTransMove.Set(0.0f, 0.0f, 0.0f);

			relativeCenterX = multiTouchCenterPos.x / Screen.width;
			relativeCenterY = multiTouchCenterPos.y / Screen.height;
		}

		if(trans.sqrMagnitude > 0.00001f)
		{
			// The map coordinate under the view centre is taken before and after the move so the
			// limit checks can tell whether the move heads outward.
			Vector3 posOld = CalcSeaLevelPos();
			Vector2 pos2DOld = new Vector2(posOld.x, posOld.z);
			Vector2 coordinateOld = WorldMapConfig.PosToCoordinate(pos2DOld);

			transform.Translate(trans, Space.World);
			
			Vector3 posNow = CalcSeaLevelPos();
			Vector2 pos2DNow = new Vector2(posNow.x, posNow.z);
			Vector2 coordinateNow = WorldMapConfig.PosToCoordinate(pos2DNow);

			// Map y runs along the world diagonal (1,0,-1) and map x along (1,0,1), so a limit
			// breach undoes only the matching part of the move. A move that is past a limit but
			// heading back inward is kept.
			Vector3 dirX = new Vector3(1, 0, -1).normalized;
			Vector3 dirY = new Vector3(1, 0, 1).normalized;

			if (coordinateNow.y > WorldMapConfig.yLimitMax && coordinateNow.y >= coordinateOld.y || coordinateNow.y < WorldMapConfig.yLimitMin && coordinateNow.y <= coordinateOld.y)
				transform.Translate(Vector3.Project(-trans, dirX), Space.World);

			if (coordinateNow.x > WorldMapConfig.xLimitMax && coordinateNow.x >= coordinateOld.x || coordinateNow.x < WorldMapConfig.xLimitMin && coordinateNow.x <= coordinateOld.x)
		      transform.Translate(Vector3.Project(-trans, dirY), Space.World);
		      
		 	LimitCameraInBattle();

			UpdateOceanBuffer(this);

			// While the headquarters camera is FarAway or changing between near and normal, the
			// focus is left as it is.
			BattleObjCreator headquater = WorldMapMgr.getInstance().headquater;
			if(headquater != null) {
				if(headquater.m_cameraState != BattleObjCreator.CameraState.FarAway &&
					headquater.m_cameraState != BattleObjCreator.CameraState.NearToNormal &&
					headquater.m_cameraState != BattleObjCreator.CameraState.NormalToNear) {
					//fix position bug
					UpdateFocusBattleCity(relativeCenterX, relativeCenterY);
				}
			} else {
				UpdateFocusBattleCity(relativeCenterX, relativeCenterY);
			}

			Vector3 pos3DNow = CalcSeaLevelPos();
			Vector2 posNow2D = WorldMapConfig.PosToCoordinate(pos3DNow.x, pos3DNow.z);
			UpdateCoordinate(posNow2D);

			WorldMapMgr.getInstance().UpdateIconWarPos();
		}
	}

	/// <summary>
	/// Among bases whose viewport point is inside the view and in front of the camera, picks the
	/// one nearest (x, y). A base counts if it has a nonzero battleID, or if its parent has a
	/// ForDemoFakeHeadQuaters and its playerID is the current player's. Only squared distances
	/// below 0.04, that is within 0.2 viewport units, are accepted. For example, a base at (0.6,
	/// 0.5) against the centre gives 0.01. If no base qualifies, the headquarters is cleared.
	/// </summary>
	public void UpdateFocusBattleCity(float x = 0.5f, float y = 0.5f)
	{
		//战斗中，不会出现战争风图标，故不用自动更新焦点驻扎点和home相机
		if(typeTrans.m_TypeNow == (int)CameraTypeTransWorld.CameraType.BATTLE)
			return;
		
		//更新
		Base result = null;
		float mindis = 0.04f;
		Camera camera = transform.Find("MainCamera").GetComponent<Camera>();
		long playerID = RoleMgr.CurrentRole.playerID;
		foreach (Base b in WorldMapMgr.getInstance().m_allBase)
		{
			Vector3 viewPos = camera.WorldToViewportPoint(b.transform.position);
			float tx = viewPos.x;
			float ty = viewPos.y;
			if ( tx > 0 && tx < 1 && ty > 0 && ty < 1 && viewPos.z > 0)
			{
				ForDemoFakeBase fb = b.gameObject.transform.parent.GetComponent<ForDemoFakeBase>();
				ForDemoFakeHeadQuaters fh = b.gameObject.transform.parent.GetComponent<ForDemoFakeHeadQuaters>();
				if((fb.battleID != 0) || (fh != null && playerID == fb.playerID))
				{
					float xx = tx - x;
					float yy = ty - y;
					float dis = xx * xx + yy * yy;//不必取反余
					if (dis < mindis)
					{
						result = b;
						mindis = dis;
					}
				}
			}
		}
		if (result != null)
		{
			typeTrans.SetHeadquater(result.transform.parent.gameObject);
		}
		else
		{
			typeTrans.SetHeadquater(null);
		}
	}
	
	/// <summary>
	/// Only in the BATTLE camera type: splits the camera's flat offset from m_inBattleCamera into
	/// right and forward parts and clamps each to m_inBattleLimit. For example, 1.5 along right
	/// with a limit of 1 becomes 1. The camera is then rebuilt from m_inBattleCamera.position,
	/// height included.
	/// </summary>
	void LimitCameraInBattle()
	{
		if(typeTrans.m_TypeNow != (int)CameraTypeTransWorld.CameraType.BATTLE)
			return;
		
		bool hasOut = false;
		float x = Camera.main.transform.position.x - m_inBattleCamera.position.x;
		float z = Camera.main.transform.position.z - m_inBattleCamera.position.z;
		Vector3 offsetDir = new Vector3(x,0,z).normalized;
		float dis = new Vector2(x,z).magnitude;
		
		float xDif = dis * Vector3.Dot(offsetDir, GameUtils.GetVector3NoHeight(m_inBattleCamera.right).normalized);
		float yDif = dis * Vector3.Dot(offsetDir, GameUtils.GetVector3NoHeight(m_inBattleCamera.forward).normalized);
		
		if(Mathf.Abs(xDif) > m_inBattleLimit.x) 
		{
			hasOut = true;
			xDif = xDif > 0 ? m_inBattleLimit.x : -m_inBattleLimit.x;
		}
		if(Mathf.Abs(yDif) > m_inBattleLimit.y) 
		{
			hasOut = true;
			yDif = yDif > 0 ? m_inBattleLimit.y : -m_inBattleLimit.y;
		}
		
		if(hasOut)
		{
			Camera.main.transform.position = m_inBattleCamera.position
				+ (xDif) * GameUtils.GetVector3NoHeight(m_inBattleCamera.right).normalized
				+ (yDif) * GameUtils.GetVector3NoHeight(m_inBattleCamera.forward).normalized;
		}
		else 
		{
			return;
		}
	}
	
	private void UpdateMouse()
	{
		if(m_isMoving)
			return;
		
		if( SwfInput.GetMouseButton(0) )
		{
			if(isNewTouch)
			{
				isNewTouch = false;
				moveSpeed = 0;
				moveDir = Vector3.zero;
				tnow = 0;
				isMouseMove = false;
			}
			
			float x = SwfInput.GetAxis("Mouse X");
			float y = SwfInput.GetAxis("Mouse Y");
			
			if(!isMouseMove && x != 0 && y != 0)
				isMouseMove = true;
			
			MoveCamera(x/8, y/8);
			
			FoldCDBar();
		}
		else if( SwfInput.GetAxis("Mouse ScrollWheel") != 0 )
		{
			if(!typeTrans.isTrans_ing)
			{
				if(SwfInput.mousePosition.x > 0 )
				if(SwfInput.mousePosition.x < Screen.width)
				if(SwfInput.mousePosition.y > 0)
				if(SwfInput.mousePosition.y < Screen.height)
				{
					multiTouchCenterPos = SwfInput.mousePosition;
					
					TransTypeControl(SwfInput.GetAxis("Mouse ScrollWheel"));
					
					typeTrans.AttachToRightCamera();
				}
			}
		}
		else if(!isMouseMove && SwfInput.GetMouseButtonUp(0) && typeTrans.m_TypeNow != (int)CameraTypeTransWorld.CameraType.BATTLE && !typeTrans.isTrans_ing) // 在点击时(选择图块释放时)进行的操作放在这里
		{
			if(Common.g_b3DTouch)
				SelectTile(SwfInput.mousePosition);
		}
		else if(!isMouseMove && SwfInput.GetMouseButtonUp(0) && typeTrans.m_TypeNow == (int)CameraTypeTransWorld.CameraType.BATTLE && !typeTrans.isTrans_ing) // 在点击时(选择船时) 点击船的操作放在这里
		{
			if(Common.g_b3DTouch)
			SelectBoat(SwfInput.mousePosition);
		}
		else if(Input.GetKeyDown(KeyCode.Escape))
		{
			LuaMessageMgr.SendMessage("PauseNResume", string.Empty);
		}
		else if(!isNewTouch)
		{
			tnow = decT;
			isNewTouch = true;
			isMouseMove = false;
		}
		typeTrans.UpdateAttachToCamera();
	}
	
	/// <summary>
	/// Does nothing during a jump or the tutorial map battle. TouchMgr must update first, because
	/// its release, drag and buffer values are read below.
	/// </summary>
	void UpdateTouch()
	{
		if(m_isMoving)
			return;
		
		if(TutorialMgr.getInstance().isInTutorialMapBattle()) {
			return;
		}
		
		TouchMgr.getInstance().Update();

		// When the fingers lift: a release without movement selects a tile, or a ship in BATTLE
		// type, and the glide is started by setting tnow to decT.
		if(SwfInput.touchCount == 0)
		{
			typeTrans.UpdateAttachToCamera();
			
			if(!isNewTouch)
			{
				if(TouchMgr.getInstance().bNoMoveRelease && typeTrans.m_TypeNow != (int)CameraTypeTransWorld.CameraType.BATTLE
				   && !typeTrans.isTrans_ing ) // 在点击时(选择图块释放时)进行的操作放在这里
				{
					if(Common.g_b3DTouch)
						SelectTile(TouchMgr.getInstance().GetReleasePos());
				}
				else if( TouchMgr.getInstance().bNoMoveRelease && typeTrans.m_TypeNow == (int)CameraTypeTransWorld.CameraType.BATTLE
				   && !typeTrans.isTrans_ing  ) // 选择船时 点击船的操作放在这里
				{
					if(Common.g_b3DTouch)
						SelectBoat(TouchMgr.getInstance().GetReleasePos());
				}
				tnow = decT;
				isNewTouch = true;
				typeTrans.AttachToRightCamera();
			}
			return;
		}
		
		// A new touch stops any glide still running.
		if(isNewTouch)
		{
			isNewTouch = false;
			moveSpeed = 0;
			tnow = 0;
			moveDir = Vector3.zero;
			FoldCDBar();
		}
		
		if(TouchMgr.getInstance().GetNewTouchNumber() == 2 && TouchMgr.getInstance().GetLastTouchNumber() < 2)
		{
			typeTrans.OnMultiTouchStart();
		}
		
		
		// MoveCamera
		if(SwfInput.touchCount == 1 && TouchMgr.getInstance().bStartDrag)
		{
			// Drag deltas are scaled relative to the screen size; 100 px on a 1000 px wide screen
			// with m_xScale 3 gives 0.3.
			float buffx = TouchMgr.getInstance().GetBuffX() / Screen.width * m_xScale;
			float buffy = TouchMgr.getInstance().GetBuffY()/ Screen.height * m_yScale;
			MoveCamera(buffx, buffy);
		}
		else if(SwfInput.touchCount == 2)
		{
			// A pinch cancels panning, and the pinch distance change relative to screen height
			// drives the zoom step.
			moveSpeed = 0f;
			
			if(!typeTrans.isTrans_ing)
			{
				multiTouchCenterPos = TouchMgr.getInstance().GetTwoTouchCenterPos();
				
				TransTypeControl(TouchMgr.getInstance().GetBuffScaleDis() / Screen.height);
			}
		}
		
		if(SwfInput.touchCount != 2)
		{
			typeTrans.UpdateAttachToCamera();
			typeTrans.AttachToRightCamera();
		}
	}
	
	/// <summary>
	/// During a camera type transition the drag is ignored, and the glide speed is zeroed so
	/// nothing glides afterward.
	/// </summary>
	void MoveCamera(float x, float y)
	{
		if(typeTrans.isTrans_ing)
		{
			releaseSpeed = 0.0f;
			return;
		}
			
		MoveCameraHorizon(x, y);
	}
	
	/// <summary>
	/// Speed is the drag length times horizonFactor and the current type's move factor. For
	/// example, x 0.3 and y 0.4 give a length of 0.5, which becomes 2 with factors 4 and 1, and
	/// releaseSpeed becomes 1.4 at a release factor of 0.7. Direction is the flattened opposite of
	/// camera forward and right, so a positive y moves the camera back.
	/// </summary>
	void MoveCameraHorizon(float x, float y)
	{
	    moveSpeed = Mathf.Sqrt(x * x + y * y) * horizonFactor * typeTrans.GetCurrentMoveFactor();
		
		Vector3 backDir = -GameUtils.GetVector3NoHeight(Camera.main.transform.forward).normalized;
		Vector3 leftDir = -GameUtils.GetVector3NoHeight(Camera.main.transform.right).normalized;
		
		moveDir = backDir * y + leftDir * x;
		moveDir.Set(moveDir.x, 0, moveDir.z);
		moveDir.Normalize();
		
		releaseSpeed = moveSpeed * m_releaseFactor;
	}

	/// <summary>
	/// Compares the sea point under the anchor before and after the zoom step and stores the
	/// difference. UpdateCameraMove then shifts the camera so that point stays under the anchor.
	/// </summary>
	void TransTypeControl(float y)
	{
		if(Camera.main == null)
			return;
		Vector3 screenStart = CalcSeaLevelPos(multiTouchCenterPos.x, multiTouchCenterPos.y);
		typeTrans.TypeControl(y, false);
		Vector3 screenEnd = CalcSeaLevelPos(multiTouchCenterPos.x, multiTouchCenterPos.y);
		
		cameraTransMove = screenStart - screenEnd;
		cameraTransMove.y = 0;
	}

	//得到图块在世界坐标的位置,取点击位置的左下方的图块
	void SelectTile(Vector2 touchpos)
	{
		// Tapping is ignored in the tutorial map battle.
		if(TutorialMgr.getInstance().isInTutorialMapBattle()) {
			return;
		}
		
		//计算是否点击标记物
		Vector3 mainPos = CalcSeaLevelPos(touchpos.x, touchpos.y);

		// The tap is snapped to its tile centre, and that tile's coordinate is used below.
		Vector2 realPos2 = WorldMapConfig.CalcTileCenterPoint(mainPos.x, mainPos.z);
		Vector2 curCoordinate = WorldMapConfig.PosToCoordinate(realPos2);
		
		// A tap on a point flag is handled by WorldMapMgr and ends selection.
		if (WorldMapMgr.getInstance().ProcessSelectPointFlag(touchpos))
			return;
		
		//点击小岛和火山
		Ray ray = Camera.main.ScreenPointToRay(touchpos);
		RaycastHit hit;
        // Islands are hit-tested within 300 units on the Island layer. The evil castle sends its
        // map key to Lua, and other islands play a sound and a "_click" animation.
        if (Physics.Raycast(ray, out hit , 300.0f, 1<<LayerMask.NameToLayer("Island")))
		{
			string name = hit.collider.name;
			if (name == "evil_castle")
			{
				Vector3 pos = hit.collider.gameObject.transform.position;
				Vector3 castleCoordinate = WorldMapConfig.PosToCoordinate(pos.x, pos.z);
				
				int key;
				WorldMapConfig.GenMapKey((int)castleCoordinate.x, (int)castleCoordinate.y, out key);
				
				LuaMessageMgr.SendMessage("ClickIsland", "EvilCastle" + '\x0001' + key);
			}
			else if(name.Contains("volcano"))
			{
				SoundManager.Play2DSound("sfx_map_select_volcano", false);
				hit.collider.gameObject.animation.Play(name + "_click");
			}
			else
			{
				SoundManager.Play2DSound("sfx_map_select_island", false);
				hit.collider.gameObject.animation.Play(name + "_click");
			}
        }

		if (Application.loadedLevelName.Contains("worldmap"))
			return;
		
		// 先检查一下是不是demo战场, demo战场不检查塔区
		bool demo = false;
		// A tap on an inactive demo base aborts. A tap on an active one skips the troop and
		// static-tile checks below.
		for(int i = 0; i < WorldMapMgr.getInstance().fordemo.Count; i++)
		{
			if(WorldMapMgr.getInstance().fordemo[i].c_pos == curCoordinate)
			{
				if(!WorldMapMgr.getInstance().fordemo[i].IsBaseActive)
				{
					return;
				}
				demo = true;
				break;
			}
		}
		// Same x * 10000 + y packing as the role position.
		int tileKey = (int)curCoordinate.x * 10000 + (int)curCoordinate.y;
		int anchorKey = 0;
		bool isBossCity = false;
		isBossCity = WorldMapMgr.getInstance().IsKVEBossArea(tileKey, out anchorKey);//禁用部分图块
		// A tap inside a boss area is moved to its anchor tile, and the marker is drawn three
		// times larger.
		if(isBossCity)
		{
			curCoordinate.x = anchorKey / 10000;
			curCoordinate.y = anchorKey % 10000;
			realPos2 = WorldMapConfig.CoordinateToPos(curCoordinate);
		}
		if(!demo) {
			if(TutorialMgr.getInstance().isInTutorialMapBattle()) {
				return;
			}
			//发送选择兵营事件
			if(WorldMapMgr.getInstance().ProcessSelectTroop(curCoordinate))
				return;
			
			// Tiles listed in the current map's static types cannot be selected.
			if (TerrainManager.getInstance().GetCurrentMapStaticType().ContainsKey(isBossCity ? anchorKey : tileKey))
				return;
		}
	
		TileSelected ev = tileSelected.GetComponent<TileSelected>();
		// A new tap is ignored while the marker is still blinking.
		if(ev.isBlink())
			return;
		tileSelected.transform.position = new Vector3(realPos2.x , 0.05f, realPos2.y);
		if(isBossCity) {
			tileSelected.transform.localScale = m_tileScale * 3;
		} else {
			tileSelected.transform.localScale = m_tileScale;
		}
		ev.startBlink();
	}
	
	//点击船,聚焦相机
	void SelectBoat(Vector2 touchpos)
	{
		if(TutorialMgr.getInstance().isInTutorialMapBattle()) {
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(touchpos);
		RaycastHit hit;
        // A hit on a ship selects it; any other hit or a miss clears the selection.
        if (Physics.Raycast(ray, out hit, 1000f) && hit.transform.GetComponent<CombatComponent>() != null)
		{
			// A ship hit stores the ship as the selection on the headquarters' Base; a miss or any
			// other hit clears it.
			if(typeTrans.headquater != null)
				typeTrans.headquater.FindChild("Base").GetComponent<BattleObjCreator>().selectedShip = hit.transform;
        }
		else
		{
			if(typeTrans.headquater != null)
				typeTrans.headquater.FindChild("Base").GetComponent<BattleObjCreator>().selectedShip = null;
		}
	}
	
	
	//没有特殊情况
	public void MoveToPosition3D(Vector3 pos)
	{
		Vector2 pos2 = new Vector2(pos.x, pos.z);
		MoveToPosition(pos2);
	}
		
	//以屏幕中心在海平面投影点为基准
	public void MoveToPosition(Vector2 pos)
	{
		// Shifts the camera by how far the view centre's sea point is from pos, keeping the
		// height. For example, a sea point (10, 20), a target (15, 25) and a position (12, 30, 5)
		// give (17, 30, 10).
		if(Camera.main == null) return;
		Vector3 posnow = CalcSeaLevelPos();
		Vector3 tempdest = transform.position;
		tempdest = new Vector3(tempdest.x + pos.x - posnow.x, tempdest.y, tempdest.z + pos.y - posnow.z);
		
		m_targetPos = tempdest;
		m_isMoving = true;
		m_needUpdate = true;
		m_freshCount = 0;
		
		if(TutorialMgr.getInstance().isInTutorialMapBattle()) {
			LuaMessageMgr.SendMessage("SetCSNextStep", string.Empty);
		}
		
		// On the first call the camera jumps at once, sends "CameraReady" "0", and marks init
		// done, so FixedUpdate never runs this jump.
		if(!isInitDone)
		{
			m_isMoving = false;
			m_needUpdate = false;
			LuaMessageMgr.SendMessage("CameraReady", "0");
			isInitDone = true;
			transform.position = tempdest;
			
			if(Application.loadedLevelName != "Worldmap01") 
			{
				WorldMapMgr.getInstance().isFirstInMap = true;
			}
		}
		
		//如果是跳跃的话会导致海面残缺，此方案杀满配机器和底配机器都会有一定卡顿
		UpdateOceanBuffer(this);
		
		//如果距离较远的电脑上会是瞬移
		moveSpeed = 1f;
		// The short timer makes UpdateCameraMove reset moveSpeed and moveDir to zero once it runs
		// out.
		tnow = 0.01f;
	}

	//向自己的城市飞行 //bug fix..外部调用还是简单点
	public void MoveToMyCity(Vector2 mycityCpos)
	{
		Vector2 p = WorldMapConfig.CoordinateToPos(mycityCpos);
		MoveToPosition(p);
	}

	/// <summary>
	/// Destroys the tile marker created in DoInit.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(tileSelected);
	}

	private void FoldCDBar()
	{
		LuaMessageMgr.SendMessage("FoldCDBar", string.Empty);
	}

	/// <summary>
	/// Sends the coordinate as x, y and a flag separated by '\x0001'. The flag is whether the
	/// player's city lies inside the main camera's viewport.
	/// </summary>
	private void UpdateCoordinate(Vector2 newCoordinate)
	{
		bool bOn = true;
		Vector2 landPos = new Vector2(RoleMgr.CurrentRole.pos / 10000 , RoleMgr.CurrentRole.pos % 10000);
		Vector2 p = WorldMapConfig.CoordinateToPos(landPos);
		Vector3 drawPosition = new Vector3(p.x , 0 , p.y);
		Vector3 screenPosition = Camera.main.WorldToViewportPoint(drawPosition);
		
		if(screenPosition.x < 0 || screenPosition.x > 1 || screenPosition.y >1 || screenPosition.y < 0)
			bOn = false;
				
		LuaMessageMgr.SendMessage("UpdateCoordinate", newCoordinate.x.ToString() + '\x0001' + newCoordinate.y.ToString() + '\x0001' + bOn);
	}
}
