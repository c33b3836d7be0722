/*
 * Moves the main camera between three preset transforms (0 low, 1 normal, 2 high) using a signed
 * progress value m_t. TypeControl adds input to m_t and places the camera part of the way between
 * the current preset and a neighbouring one. AttachToRightCamera then arms UpdateAttachToCamera,
 * which on each call either eases m_t back to 0 or pushes it to ±1. When m_t reaches 0 or ±1, it
 * commits the new type and resets the state.
 */
using UnityEngine;

public class CameraTypeTrans : MonoBehaviour {
	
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
	
	public bool m_isAttaching;
	
	public float buff_t;
	
	public float transTime;
	
	public int m_TypeNow;
	
	public float buffbackTime;
	
	public float buffMax;


	// Use this for initialization
	void Start () {
	
	m_TypeNow = 1;
	
	transTime = 0.6f;
	
	buff_t = 0;

	m_dt = 0.06f;
	m_dtback = 0.005f;
	m_dtdec = 0.0023f;
	m_dtmin = 0.015f;
	
	m_isAttaching = false;
	
	m_liftfactor = 0.08f;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	
	}
	
	Transform GetCameraTrans(int cameratype)
	{
		switch(cameratype)
		{
		 	case 2:
				return CameraHigh;
			case 1:
				return CameraNormal;
			case 0:
				return CameraLow;
			default:
			return Camera.main.transform;
		}
		
	}
	
	public void TypeControl( float y )
	{
		if( y == 0)
		return;
		
		
		// Input is scaled and inverted: with m_liftfactor 0.08, y = -2 adds 0.16, so from type 0
		// the camera sits 16% of the way toward normal.
		m_t += -y * m_liftfactor ;
		if( m_t > 1.0f )
		m_t = 1.0f ;
		if( m_t < -1.0f)
		m_t = -1.0f;
		
		// The sign of m_t picks the direction. Positive only leaves low for normal; negative goes
		// from normal to low or from high to normal. Any other move is refused by zeroing m_t and
		// returning.
		if( m_t > 0 )
		{
			switch(m_TypeNow)
			{
			case 0: 
				transFrom = m_TypeNow;
				transTo = 1;
				break;
			case 1: 
				m_t = 0.0f;return;
			case 2: 
				m_t = 0.0f;return;
			}
		
		}
		else
		{
			switch(m_TypeNow)
			{
			case 0: 
				m_t = 0.0f;return;
			case 1: 
				transFrom = m_TypeNow;
				transTo = 0;
				break;
			case 2: 
				transFrom = m_TypeNow;
				transTo = 1;
				break;
			}
		}

		Camera.main.transform.position = Vector3.Lerp( GetCameraTrans(transFrom).position ,GetCameraTrans(transTo).position , Mathf.Abs(m_t));
		Camera.main.transform.rotation = Quaternion.Lerp( GetCameraTrans(transFrom).rotation ,GetCameraTrans(transTo).rotation , Mathf.Abs(m_t));
		
	}
	
	public bool IsCameraInFixType()
	{
		return m_t == 0.0f;
	}
	
	public void UpdateAttachToCamera()
	{
		
		if(!m_isAttaching) return;
		
		// The step shrinks by m_dtdec per call down to m_dtmin. Starting from 0.06, the first step
		// is 0.0577, and the 0.015 floor is reached on about the twentieth call.
		m_dt -= m_dtdec;
		if(m_dt < m_dtmin)
		{
		 m_dt = m_dtmin;
		}
		
		if(m_t > 0)
		{
			// Within 0.15 of the start the move is not committed and slides back to 0 by m_dtback;
			// past that point it runs on to 1.
			if( m_t < 0.15)
			{
				m_t -= m_dtback;
				if( m_t < 0 )
				{
					m_t = 0;
				}
			}
			else
			{
				m_t += m_dt;
				
				if( m_t > 1)
				{
					m_t = 1;
				}
			
			}
		}
		else
		{
			if( m_t > -0.15)
			{
				m_t += m_dtback;
				if( m_t > 0)
				{
					m_t = 0;
				}
			}
			else
			{
				m_t -= m_dt;
				if( m_t < -1)
				{
					m_t = -1;
				}
				
			}
		
			
		
		}
		
		
		
		Camera.main.transform.position = Vector3.Slerp( GetCameraTrans(transFrom).position ,GetCameraTrans(transTo).position , Mathf.Abs(m_t));
		Camera.main.transform.rotation = Quaternion.Slerp( GetCameraTrans(transFrom).rotation ,GetCameraTrans(transTo).rotation , Mathf.Abs(m_t));
		
		
		// Exact comparisons hold because the clamps above set m_t to exactly 0 or ±1. Only a full
		// ±1 changes m_TypeNow; m_t is then zeroed, so IsCameraInFixType reports true.
		if( m_t == 0 || Mathf.Abs(m_t) == 1)
		{
			if(Mathf.Abs(m_t) == 1)
			{
			m_TypeNow = transTo;
			}
			m_t = 0;
			m_isAttaching = false;
			isTrans_ing = false;
			if( m_TypeNow != 0)
			{
				GetComponent<CameraControlTest>().setSandDec(4.5f,0.4f);
				
			}
			else
			{
				GetComponent<CameraControlTest>().setSandDec(1.5f,0.3f);
			}
			
		}
		
		
	}
	
	
	public void AttachToRightCamera()
	{
		
		if(m_t == 0)
		return;
		
		
		m_isAttaching = true;
		m_dt = 0.06f;
		
	}

}
