/*
 * Animates a city model sinking into or rising out of the sea, using a per-frame state machine
 * driven by m_State and m_time. StartUp places the object below and slightly camera-ward of the
 * target, hides the linked base and parents the mesh. Update then runs WaitUp, Up, Jump and Fall,
 * and EndUp restores the base. In Down the object slides to m_endPos, then shrinks away in
 * DownScale and destroys itself. Each phase resets m_time and interpolates between m_startPos and
 * m_endPos.
 */
using UnityEngine;

public class CityDive : MonoBehaviour {

	#region 静态变量
	//下潜/浮出均为时间的10%
	static float s_DiveUpRate = 0.1f;
	static float s_DiveDownRate = 0.1f;
	static float s_CityHeight = 0.8f; //多出海平面高度
	#endregion

	#region 可调参数
	public float m_DiveTime;	//下潜时间（下降）
	public float m_DiveDepth;	//下潜深度

	public float m_UpTime;		//浮出时间（上升）
	public float m_UpFromDepth;	//浮出深度
	public float m_UpHeight;	//跳出海平面高度
	#endregion

	float m_time;

	Vector3 m_startPos;
	Vector3 m_endPos;

	ForDemoFakeBase m_Base;

	GameObject m_Mesh;

	enum EDiveState
	{
		Normal = 0,
		Down,
		DownScale, 
		WaitUp,
		Up,
		Jump,
		Fall,
	}

	EDiveState m_State;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

		// Parses as (m_Base && !m_Base.IsSpawned) || !Loading.IsMap, so leaving the map removes
		// the effect even without a base.
		if (m_Base && !m_Base.IsSpawned || !Loading.IsMap)
		{
			Destroy(gameObject);
			return;
		}

		if (m_State == EDiveState.Down) 
		{
			// Down takes the first 10% of m_DiveTime, and DownScale takes the remaining 90%.
			float totalTime = m_DiveTime * s_DiveDownRate;
			if (m_time < totalTime)
			{
				m_time += Time.deltaTime;

				if (m_time >= totalTime)
				{
					m_State = EDiveState.DownScale;
					m_time = 0.0f;
					transform.position = m_endPos;
					m_startPos = m_endPos;
					// The shrink phase drops m_DiveDepth and drifts 1.5 units toward the camera
					// on the ground plane.
					m_endPos.y -= m_DiveDepth;

					Vector3 backward = -Camera.main.transform.forward;
					backward.y = 0f;					
					backward.Normalize();
					m_endPos += backward * 1.5f;
				}
				else
				{
					float ft = m_time / totalTime;

					ft = Mathf.Clamp(ft, 0, 1);

					Vector3 pos = m_startPos + (m_endPos - m_startPos) * ft;

					transform.position = pos;
				}
			}
		}
		else if (m_State == EDiveState.DownScale)
		{
			float totalTime = m_DiveTime * (1f - s_DiveDownRate);
			if (m_time < totalTime)
			{
				m_time += Time.deltaTime;
				
				if (m_time >= totalTime)
				{
					Destroy(gameObject);
				}
				else
				{
					float ft = m_time / totalTime;
					ft = Mathf.Clamp(ft, 0.02f, 1);
					
					// Scale falls as 1 - ft³, so the model stays near full size early and
					// collapses toward 0 as ft reaches 1.
					float scale = ft * ft * ft;
					scale = 1f - scale;
					transform.localScale = new Vector3(scale, scale, scale);

					Vector3 pos = m_startPos + (m_endPos - m_startPos) * ft;
					
					transform.position = pos;
				}
			}
		}
		else if (m_State == EDiveState.WaitUp)
		{
			// The mesh stays hidden until m_DiveTime has elapsed, and Up then shows it.
			if (m_time < m_DiveTime)
			{
				m_time += Time.deltaTime;
				
				if (m_time >= m_DiveTime)
				{
					m_State = EDiveState.Up;
					m_time = 0.0f;
					
					m_Mesh.SetActive(true);
				}
			}
		}
		else if (m_State == EDiveState.Up)
		{
			// With m_UpTime 2, Up takes 0.2 s, Jump 1.08 s and Fall 0.72 s.
			float totalTime = m_UpTime * s_DiveUpRate;
			if (m_time < totalTime)
			{
				m_time += Time.deltaTime;

				// Hiding objects for battle cuts the rise short and restores the base at once.
				if (WorldMapMgr.getInstance().hideObjectForBattle)
				{
					EndUp();					
				}
				else if (m_time >= totalTime)
				{
					m_State = EDiveState.Jump;
					m_time = 0.0f;
					m_startPos = m_endPos;
					m_endPos.y += s_CityHeight; //海面上的城市高度
					// m_endPos sat s_CityHeight below the target, so the jump peak is the target
					// height plus m_UpHeight.
					m_endPos.y += m_UpHeight; //跳跃高度
					
					transform.localScale = new Vector3(1,1,1);
				}
				else
				{
					float ft = m_time / totalTime;
					if (ft > 1f)
						ft = 1f;
					
					// Scale grows linearly from 0 to 1 while the position eases in with ft
					// squared.
					float realScale = ft; 
					
					ft *= ft;
					
					Vector3 pos = m_startPos + (m_endPos - m_startPos) * ft;
					
					transform.position = pos;

					transform.localScale = new Vector3(realScale, realScale, realScale);										
				}
			}		
		}
		else if (m_State == EDiveState.Jump)
		{
			float totalTime = m_UpTime * (1f - s_DiveUpRate) * 0.6f;
			if (m_time < totalTime)
			{
				m_time += Time.deltaTime;

				if (WorldMapMgr.getInstance().hideObjectForBattle)
				{
					EndUp();					
				}
				else if (m_time >= totalTime)
				{
					m_State = EDiveState.Fall;
					m_time = 0.0f;
					m_startPos = m_endPos;
					// Fall always lands at world height 0, whatever height the target had.
					m_endPos.y = 0f;
				}
				else
				{
					float ft = m_time / totalTime;
					if (ft > 1f)
						ft = 1f;
					
					// The square root eases out toward the peak, and Fall uses ft squared to ease
					// in on the way down.
					ft = Mathf.Sqrt(ft);						
					
					Vector3 pos = m_startPos + (m_endPos - m_startPos) * ft;
					
					transform.position = pos;
				}
			}
		}
		else if (m_State == EDiveState.Fall)
		{
			float totalTime = m_UpTime * (1f - s_DiveUpRate) * 0.4f;
			if (m_time < totalTime)
			{
				m_time += Time.deltaTime;

				if (m_time >= totalTime || WorldMapMgr.getInstance().hideObjectForBattle)
				{
					EndUp();					
				}
				else
				{
					float ft = m_time / totalTime;
					if (ft > 1f)
						ft = 1f;

					ft *= ft;
					
					Vector3 pos = m_startPos + (m_endPos - m_startPos) * ft;
					
					transform.position = pos;
				}
			}
		}
	}

	void ProcessMesh()
	{
		m_Mesh.transform.parent = transform;
		m_Mesh.transform.position = transform.position;

		Common.TraverseSetLayer(m_Mesh.gameObject, LayerMask.NameToLayer("RefractInWater"));
	}

	void EndUp()
	{
		if (m_Base)
		{
			m_Base.SetBaseActive(true);
			m_Base.mesh.SetActive(true);

			// Base text comes back only when objects are not hidden for battle.
			if (!WorldMapMgr.getInstance().hideObjectForBattle)
			{
				m_Base.ShowText();
			}
		}

		Destroy(gameObject);
	}

	#region 基地浮出
	public void StartDive(Vector3 pos, GameObject mesh)
	{
		m_Mesh = mesh;
		Transform root = GameUtils.TraverseFindChildObjByName(mesh.transform, "Headquarters");
		// Only stores the mesh and plays the Headquarters child's down clip; m_State is left
		// unchanged here.
		root.animation.Play("ResHeadquarter_T1_down");
	}

	public void StartUp(Vector3 pos, GameObject mesh, ForDemoFakeBase point)
	{
		m_time = 0.0f;
		m_endPos = pos;
		// Starts the rise s_CityHeight below the target, a further m_UpFromDepth down, and 1.5
		// units toward the camera.
		m_endPos.y -= s_CityHeight;
		m_startPos = m_endPos;
		m_startPos.y -= m_UpFromDepth;
		
		Vector3 backward = -Camera.main.transform.forward;
		
		backward.y = 0f;
		
		backward.Normalize();
		
		m_startPos += backward * 1.5f;
		
		transform.position = m_startPos;
		
		m_State = EDiveState.WaitUp;
		
		m_Base = point;
		m_Mesh = mesh;

		if (m_Base)
		{			
			m_Base.HideText();
			m_Base.SetBaseActive(false);
			m_Base.mesh.SetActive(false);
		}

		ProcessMesh();
		
		m_Mesh.SetActive(false);
		// Starts at 2% scale, and Up then drives the scale from 0 to 1.
		transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
	}
	#endregion

}
