/*
 * Moves the main camera between low, normal and high anchor transforms, reading them and the
 * transition state from the inherited m_args store. The constructor registers its handlers by name
 * in the base class's function lists. TypeControl drags the camera part way along a transition.
 * AttachToRightCamera starts a snap that UpdateAttachToCamera advances on each call until the
 * camera settles on one anchor.
 */
using UnityEngine;

public class NewCameraTypeTrans : CSharpClass
{
	private int m_TypeNow;

	private float transTime;
	private float buff_t;
	private float m_dt;
	private float m_dtback;
	private float m_dtdec;
	private float m_dtmin;
	
	private bool m_isAttaching;
	
	private float m_liftfactor;
	
	public NewCameraTypeTrans() : base ()
	{
		MyVoidDelegate type_control = this.TypeControl;
		MyVoidDelegate attach = this.UpdateAttachToCamera;
		MyVoidDelegate attach_right = this.AttachToRightCamera;
		
		MyDelegate cam_fix_type = this.IsCameraInFixType;
		
		m_funcVoidList.Add("TypeControl", type_control);
		m_funcVoidList.Add("UpdateAttachToCamera", attach);
		m_funcVoidList.Add("AttachToRightCamera", attach_right);
		
		m_funcList.Add("IsCameraInFixType", cam_fix_type);
	}
	
	#region temp members
	private Transform cameraLow
	{
		get
		{
			return (Transform)m_args["cameraLow"];
		}
		set
		{
			m_args["cameraLow"] = value;
		}
	}
	
	private Transform cameraNormal
	{
		get
		{
			return (Transform)m_args["cameraNormal"];
		}
		set
		{
			m_args["cameraNormal"] = value;
		}
	}
	
	private Transform cameraHigh
	{
		get
		{
			return (Transform)m_args["cameraHigh"];
		}
		set
		{
			m_args["cameraHigh"] = value;
		}
	}
	
	private int transFrom
	{
		get
		{
			return (int)m_args["transFrom"];
		}
		set
		{
			m_args["transFrom"] = value;
		}
	}
	
	private int transTo
	{
		get
		{
			return (int)m_args["transTo"];
		}
		set
		{
			m_args["transTo"] = value;
		}
	}
	
	private bool isTrans_ing
	{
		get
		{
			// Convert accepts any convertible stored value. The (int) and (float) casts in the
			// other properties throw unless the stored object is exactly that boxed type.
			return System.Convert.ToBoolean(m_args["isTrans_ing"]);
		}
		set
		{
			m_args["isTrans_ing"] = value;
		}
	}
	
	private float m_t
	{
		get
		{
			return (float)m_args["m_t"];
		}
		set
		{
			m_args["m_t"] = value;
		}
	}
	
	private float buffbackTime
	{
		get
		{
			return (float)m_args["buffbackTime"];
		}
		set
		{
			m_args["buffbackTime"] = value;
		}
	}
	
	private float buffMax
	{
		get
		{
			return (float)m_args["buffMax"];
		}
		set
		{
			m_args["buffMax"] = value;
		}
	}
	#endregion
	
	// Use this for initialization
	public override void Awake()
	{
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

	public override void Start()
	{
	}
	
	// Update is called once per frame
	public override void Update()
	{
	}
	
	private Transform GetCameraTrans(int cameratype)
	{
		switch (cameratype)
		{
		case 2:
			return cameraHigh;
		case 1:
			return cameraNormal;
		case 0:
			return cameraLow;
		default:
			// Any other type falls back to the main camera's own transform.
			return Camera.main.transform;
		}
	}
	
	private void TypeControl(params object[] args)
	{
		float ratio = (float)args[0];
		
		if (ratio == 0)
			return;
		
		// m_t is signed progress: above 0 moves low toward normal, and below 0 moves normal toward
		// low or high toward normal. With type 1 and ratio 2, m_t becomes -0.16 and the camera
		// sits 16% of the way to low.
		m_t += -ratio * m_liftfactor;
		
		if (m_t > 1.0f)
			m_t = 1.0f;
		
		if (m_t < -1.0f)
			m_t = -1.0f; 
		
		int typenow = m_TypeNow;
		if (m_t > 0)
		{	
			switch(typenow)
			{
			case 0:
				transFrom = typenow;
				transTo = 1;
				break;
			case 1:
				m_t = 0.0f;
				return;
			case 2:
				m_t = 0.0f;
				return;
			}
		}
		else
		{
			switch(typenow)
			{
			case 0:
				m_t = 0.0f;
				return;
			case 1:
				transFrom = typenow;				
				transTo = 0;
				break;
			case 2:
				transFrom = typenow;				
				transTo = 1;
				break;
			}
		}
		
		Camera.main.transform.position = Vector3.Lerp(GetCameraTrans(transFrom).position, GetCameraTrans(transTo).position, Mathf.Abs(m_t));
		Camera.main.transform.rotation = Quaternion.Lerp(GetCameraTrans(transFrom).rotation, GetCameraTrans(transTo).rotation, Mathf.Abs(m_t));
	}
	
	private object IsCameraInFixType(params object[] args)
	{
		// True when no transition is partly applied.
		return (m_t == 0.0f);
	}
	
	private void UpdateAttachToCamera(params object[] args)
	{
		if (!m_isAttaching)
			return;
		
		// The advance step shrinks on each call, to 0.0577 on the first, and never drops below
		// 0.015.
		m_dt -= m_dtdec;
		if (m_dt < m_dtmin)
			m_dt = m_dtmin;
		
		if (m_t > 0)
		{
			// Under 0.15 the camera eases back at 0.005 per call; beyond that it is pulled on
			// toward the target anchor.
			if (m_t < 0.15)
			{
				m_t -= m_dtback;
				if (m_t < 0.0f)
					m_t = 0;
			}
			else
			{
				m_t += m_dt;
				if (m_t > 1.0f)
					m_t = 1.0f;
			}
		}
		else
		{
			if (m_t > -0.15)
			{
				m_t += m_dtback;
				if (m_t > 0.0f)
					m_t = 0.0f;
			}
			else
			{
				m_t -= m_dt;
				if (m_t < -1.0f)
					m_t = -1.0f;
			}
		}
		
		Camera.main.transform.position = Vector3.Slerp(GetCameraTrans(transFrom).position, GetCameraTrans(transTo).position, Mathf.Abs(m_t));
		Camera.main.transform.rotation = Quaternion.Slerp(GetCameraTrans(transFrom).rotation, GetCameraTrans(transTo).rotation, Mathf.Abs(m_t));
		// The clamps assign exactly 0 or ±1, so these equality tests fire once an end is reached.
		if ((m_t == 0.0f)||(Mathf.Abs(m_t) == 1.0f))
		{
			if (Mathf.Abs(m_t) == 1.0f)
				m_TypeNow = transTo;
				
			m_t = 0.0f;
			m_isAttaching = false;
			isTrans_ing = false;
			
			if (m_TypeNow != 0)
			{
				// A settled type other than 0 gets 4.5 and 0.4, while type 0 gets 1.5 and 0.3.
				Common.GetLuaMonoComp(gameObject, "NewCameraControlTest").CallVoidFunction("SetSandDec", new object[]{4.5f, 0.4f});
			}
			else
			{
				Common.GetLuaMonoComp(gameObject, "NewCameraControlTest").CallVoidFunction("SetSandDec", new object[]{1.5f, 0.3f});
			}
		}
		
	}

	private void AttachToRightCamera(params object[] args)
	{
		// With no transition in progress there is nothing to snap; otherwise each snap restarts at
		// the full 0.06 step.
		if (m_t == 0.0f)
			return;
		
		//set attach
		m_isAttaching = true;
		m_dt = 0.06f;
	}
}
