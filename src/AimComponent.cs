/*
 * Turns an aim part about its vertical axis toward a target at a capped speed. StartAimTarget
 * records the target and turns aiming on, and each Update then rotates a step until the remaining
 * angle is covered.
 */
using UnityEngine;

public class AimComponent : MonoBehaviour {

	public float m_aimRotateSpeed;	// 转向速度
	public Transform m_aimPart = null;	// 瞄准物件

	private bool m_isAimCW = false; // 顺时针
	private bool m_isAiming = false;	// 是否正在瞄准中
	private Transform m_aimTarget = null;	// 目标
	private Vector3 m_aimPosition;	// 瞄准位置
	private CombatComponent m_combat = null;
	private MoveComponent m_move = null;
	private float m_aimAngle;	// 瞄准目标角度
	
	void Awake()
	{
		if (m_aimPart == null) {
			m_aimPart = this.transform;
		}
		m_combat = transform.GetComponent<CombatComponent>();
		m_move = transform.GetComponent<MoveComponent>();
		// This overrides any inspector value, so aiming always turns at 40 degrees per second.
		m_aimRotateSpeed = 40F;
	}
	
	// Use this for initialization
	void Start () {
		m_isAiming = false;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateAim();
	}

	#region Update

	/// <summary>
	/// 更新瞄准
	/// </summary>
	private void UpdateAim()
	{
		// Aiming pauses while the owner is destroyed or not idle. m_isAiming stays true, so it
		// resumes later.
		if ((!m_isAiming) 
		    || m_combat.m_isDestroyed
		    || m_move.m_state != MoveComponent.MOVE_STATUS.IDLE) {
			return;
		}

		// 计算目标角度
		CalcTargetAngle();
		
		float nextAngle = m_aimRotateSpeed * Time.deltaTime;
		nextAngle = m_isAimCW ? nextAngle : -nextAngle;
		// With speed 40 and deltaTime 0.02, the step is 0.8 degrees. If 0.5 degrees remain, the
		// part snaps by 0.5 and aiming ends.
		if (Mathf.Abs(m_aimAngle) > Mathf.Abs(nextAngle)) {
			m_aimPart.Rotate(new Vector3(0, nextAngle, 0));
		} else {
			m_aimPart.Rotate(new Vector3(0, m_aimAngle, 0));
			m_isAiming = false;
		}
	}
	
	/// <summary>
	/// 开始瞄准目标
	/// </summary>
	/// <param name="target">Target.</param>
	public void StartAimTarget(Transform target)
	{
		if (target == null) {
			return;
		}
		
		m_aimTarget = target;
		m_aimPosition = target.position;
		m_isAiming = true;
	}
	
	/// <summary>
	/// 计算目标角度
	/// </summary>
	private void CalcTargetAngle()
	{
		Vector3 targetPos;
		// A destroyed target compares equal to null in Unity, so aiming falls back to the position
		// captured at start.
		if (m_aimTarget != null) {
			targetPos = m_aimTarget.position;
		} else {
			targetPos = m_aimPosition;
		}
		
		m_aimAngle = GameUtils.CalcRotateAngleBetween(m_aimPart.forward, (targetPos - m_aimPart.position));
		m_isAimCW = (m_aimAngle > 0) ? true : false;
	}
	#endregion

	public void SetAimPart(Transform part)
	{
		m_aimPart = part;
	}
}
