/*
 * Drives the world-map camera between preset transforms (1 low, 2 normal, 3 high) with a progress
 * value m_t, and turns zoom input into moves into or out of a battle view. TypeControl is the
 * entry point. It adds scaled input to m_t and lerps the camera while m_t stays in range. When m_t
 * crosses a threshold, it hands off to the headquarters' BattleObjCreator and sends QuitBattle or
 * EnterBattle. OnMultiTouchStart records where a gesture began, which gates entering the city.
 * SetHeadquater keeps the headquarters shared with WorldMapMgr.
 */
using UnityEngine;

public class CameraTypeTransWorld : MonoBehaviour {
	
	public Transform CameraLow; 
	public Transform CameraNormal; 
	public Transform CameraHigh; 
	public int transFrom;
	public int transTo;
	
	public bool isTrans_ing;
	
	public float m_t;
	
	public float m_dt;
	public float m_dtback;
	public float m_dtdec;
	public float m_dtmin;
	public float m_liftfactor;
	
	public int m_TypeNow;
	
	//logical here
	public float[] m_movefactor;
	
	public float m_normalT;
	
	public Transform headquater;
	
	private float m_tWhenStartMultiTouch;

	public enum TransToNearType
	{
		ToBattle = 0,
		ToCity = 1
	}

	public TransToNearType transToNearType;

	/// <summary>
	/// Values of m_TypeNow; BATTLE is the near battle view that BattleObjCreator sets as 0.
	/// </summary>
	public enum CameraType
	{
		BATTLE = 0,
	}

	void Awake () {
	
	m_TypeNow = 1;

	m_dt = 0.04f;
	m_dtback = 0.005f;
	m_dtdec = 0.002f;
	m_dtmin = 0.015f;
	
	isTrans_ing = false;
	
	// Indexed by m_TypeNow in GetCurrentMoveFactor, so it covers types 0 to 3; the battle type 0
	// gets 0.2 and the others 0.8.
	m_movefactor = new float[4]{0.2f,0.8f ,0.8f ,0.8f};
	
	transFrom = 1;
	transTo = 3;

	// Starts halfway between transFrom (low, 1) and transTo (high, 3), so the camera opens at
	// their midpoint.
	m_t = 0.5f;
	
	m_tWhenStartMultiTouch = 0.5f;
	m_normalT = 0.7f;
	
	
	Camera.main.transform.position = Vector3.Lerp( GetCameraTrans(transFrom).position ,GetCameraTrans(transTo).position , Mathf.Abs(m_t));
	Camera.main.transform.rotation = Quaternion.Lerp( GetCameraTrans(transFrom).rotation ,GetCameraTrans(transTo).rotation , Mathf.Abs(m_t));

	transToNearType = TransToNearType.ToBattle;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public float GetCurrentMoveFactor()
	{
		return m_movefactor [m_TypeNow];
	}
	
	
	
	public Transform GetCameraTrans(int cameratype)
	{
		switch(cameratype)
		{
			//High type is for test
 			case 3:
				return CameraHigh;
			case 2:
				return CameraNormal;
			case 1:
				return CameraLow;
			default:
			return Camera.main.transform;
		}
		
	}
	
	public void TypeControl( float y , bool isTouch = false)
	{
		//无关逻辑
		if(headquater != null && headquater.FindChild("Base").GetComponent<BattleObjCreator>().isZoom())
		{
			return;
		}

		if( y == 0)
		{
        return;
		}       		
		m_t += -y * m_liftfactor ;

		//test
		if( m_TypeNow == (int)CameraType.BATTLE)
		{
			if(m_t < 0)
				m_t = 0;
			
			//fake battle
			if(m_t > 0.1)
			{
				m_t = 0;
				if(headquater != null)   //自己基地
				{
					
					headquater.FindChild("Base").GetComponent<BattleObjCreator>().startTransCamera();
					headquater.FindChild("Base").GetComponent<BattleObjCreator>().camTrans = this;

					if (!TutorialMgr.getInstance().isInTutorialMapBattle())
                    {
						LuaMessageMgr.SendMessage("QuitBattle", string.Empty);
                    }

					isTrans_ing = true;
				}
				
				
			}
		}
		else
		{
          
			if( m_t > 1.0f )
				m_t = 1.0f ;
			// Going more than 0.1 below the low end ends the gesture: m_t returns to 0 and, if a
			// headquarters is set, the code decides between entering a battle or the player's own
			// city.
			if( m_t < -0.1)
			{
				m_t = 0;
				if( headquater != null) ////自己基地 或 别人基地
				{
					
					ForDemoFakeBase fakebase = headquater.GetComponent<ForDemoFakeBase>();
					ForDemoFakeHeadQuaters fakehead = headquater.GetComponent<ForDemoFakeHeadQuaters>();

					long battleID = fakebase.battleID;
					long playerID = fakebase.playerID;
					
					// A zero battleID goes on only when the object has ForDemoFakeHeadQuaters and
					// its playerID matches the current role.
					if(battleID == 0) //对方基地
					{                                       
						if(fakehead == null || playerID != RoleMgr.CurrentRole.playerID)
                        {
							return;
                        }
						
                        //进入城池
                    }

            
					Vector3 headquaterInScreenPos = Camera.main.WorldToViewportPoint(headquater.position);
					// The headquarters must lie strictly inside the viewport; a viewport point of
					// (0.5, 0.4) passes, while x = 1.2 or exactly 0 does not.
					if (headquaterInScreenPos.x > 0 && headquaterInScreenPos.x < 1 && headquaterInScreenPos.y > 0 && headquaterInScreenPos.y < 1)
					{
						if(battleID != 0)
						{
							GetComponent<CameraControlWorld>().m_inBattleCamera = headquater.FindChild("Base").GetComponent<BattleObjCreator>().nearCamera;
							
							//此时开始进入战场
							headquater.FindChild("Base").GetComponent<BattleObjCreator>().ReadyToTransIn();
							headquater.FindChild("Base").GetComponent<BattleObjCreator>().camTrans = this;
							isTrans_ing= true;
							
							
							transToNearType = TransToNearType.ToBattle;
							Debug.Log("CS EnterBattle: "+battleID);

							if(TutorialMgr.getInstance().isInTutorialMapBattle())
                            {
								TutorialMgr.getInstance().m_tutorialMap.TutorialEnterBattleCS();
                            }
                            else
							{
								LuaMessageMgr.SendMessage ("EnterBattle", string.Empty + battleID);
							}


						}
						else if(fakehead != null && playerID == RoleMgr.CurrentRole.playerID) //enterCity
						{
							// City entry needs the gesture to have started with m_t below 0.001,
							// as recorded by OnMultiTouchStart.
							if( m_tWhenStartMultiTouch < 0.001f)
							{
								transToNearType = TransToNearType.ToCity;
							}
						}
						
						
					}
					
					
				}
				
				
			}
			else
			{
				
				// Values between -0.1 and 0 clamp to 0 here, holding the camera at the transFrom
				// preset instead of going past it. With the Awake presets, m_t 0.7 puts it 70% of
				// the way from low to high.
				float factor = Mathf.Clamp(m_t , 0.0f , 1.0f );
				
				Camera.main.transform.position = Vector3.Lerp( GetCameraTrans(transFrom).position ,GetCameraTrans(transTo).position , Mathf.Abs(factor));
				Camera.main.transform.rotation = Quaternion.Lerp( GetCameraTrans(transFrom).rotation ,GetCameraTrans(transTo).rotation , Mathf.Abs(factor));
			
			}
			
		}
	
	}
	
	
	public void OnMultiTouchStart()
	{
		m_tWhenStartMultiTouch = m_t;
	}
	
	public bool IsCameraInFixType()
	{
		return m_t == 0.0f;
	}
	
	public void UpdateAttachToCamera()
	{
	}
	public void AttachToRightCamera()
	{
	}
	
	
	/// <summary>
	/// Null clears both this reference and WorldMapMgr's; otherwise WorldMapMgr receives the first
	/// BattleObjCreator found on the object or its children.
	/// </summary>
	public void SetHeadquater(GameObject obj)
	{
		if(obj == null)
		{
			headquater = null;
			WorldMapMgr.getInstance().headquater = null;
		}
		else
		{
			headquater = obj.transform;
			WorldMapMgr.getInstance().headquater = obj.GetComponentInChildren<BattleObjCreator>();
		}
		
		
	}
	
	/// <summary>
	/// Clears the WorldMapMgr reference as well when this component is destroyed.
	/// </summary>
	public void OnDestroy()
	{
		SetHeadquater(null);
	}
}
