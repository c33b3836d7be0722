/*
 * Sits on the city's visible model and links it to a CityShootShell. Init points the shooter's aim
 * at this model, gives it the active shoot points and muzzle particles, and enables the Animator.
 * The fire animation then calls CityShootEvent, which forwards to the shooter.
 */
using UnityEngine;

/// <summary>
/// 城市射击资源模型承载类，用于接收资源阶段的射击事件分发到对应的ShootShell上
/// 在其0初始化时，会将m_shootPoint传递给cityShootShell，并获得cityShootShell的控制权
/// </summary>
public class CityShootShellDelegate : MonoBehaviour {

	public Animator m_cityShootAnim;
	public Transform m_shootPoint2;
    public Transform m_cityShootVirtualObj;
    public CityShootShell m_citySS;
	public GameObject[] m_shootPoints;

	// Use this for initialization
	void Start () {
	}

	void Awake()
	{
		// The Animator stays off until Init, so no fire events arrive before a shooter is linked.
		m_cityShootAnim.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void Init(Transform cityshootVObj, CityShootShell citySS)
    {
        m_cityShootVirtualObj = cityshootVObj;
        m_citySS = citySS;
		//和虚对象的virtualaim分离
		m_cityShootVirtualObj.GetComponent<AimComponent>().SetAimPart(transform);
		//武器发射点
		m_citySS.m_shootPoint = getActiveShootPoint();
		// A second point that is inactive counts as absent, so only one barrel fires.
		if(m_shootPoint2!=null && m_shootPoint2.gameObject.active)
		{
			citySS.m_shootPoint2 = m_shootPoint2;
		}
		else{
			citySS.m_shootPoint2 = null;
		}

		m_citySS.InitParticle();
		m_cityShootAnim.enabled = true;
	}
	
	/// <summary>
	/// Returns the first active point, or the first entry if none is active.
	/// </summary>
	private Transform getActiveShootPoint()
	{
		for(int i=0; i<m_shootPoints.Length; i++)
		{
			if(m_shootPoints[i].active)
			{
				return m_shootPoints[i].transform;
			}
		}

		return m_shootPoints[0].transform;
	}

    /// <summary>
    /// After Reset, CityShootEvent ignores animation events.
    /// </summary>
    public void Reset()
    {
        m_cityShootVirtualObj = null;
        m_citySS = null;
    }

    private void UpdateShoot()
    {

    }

    /// <summary>
    /// 通过动画事件调用
    /// </summary>
    public void CityShootEvent(int shootindex)
    {
        if (m_citySS != null)
        {
            m_citySS.ShootTargetByAnim(shootindex);
        }
    }
}
