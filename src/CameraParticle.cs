/*
 * Plays a particle effect at a camera point for 3 seconds. StartCameraParticle starts it and
 * resets the timer, and Update stops it once the timer passes m_timeCount.
 */
using UnityEngine;

/// <summary>
/// 添加镜头粒子效果
/// </summary>
public class CameraParticle : MonoBehaviour {
	public GameObject m_cameraPoint;
	public GameObject m_cameraParticlePrefab;
	private GameObject m_cameraParticle;

	private float m_t;
	private float m_timeCount;
	private bool m_needCameraParticle;

	/// <summary>
	/// The particle is created once, parented to m_cameraPoint so it follows it, and kept stopped
	/// until it is requested.
	/// </summary>
	void Awake () {
		if (m_cameraParticle == null) {
			m_cameraParticle = Instantiate(m_cameraParticlePrefab,
			                                     m_cameraPoint.transform.position,
			                                     m_cameraPoint.transform.rotation) as GameObject;
			m_cameraParticle.transform.parent = m_cameraPoint.transform;
			
			m_cameraParticle.particleSystem.Stop();
		}
		m_timeCount = 3f;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		UpdateCameraParticle();
	}

	/// <summary>
	/// 更新粒子效果
	/// </summary>
	private void UpdateCameraParticle()
	{
        if (!m_needCameraParticle) {
            return;
        }
        m_t += Time.deltaTime;
		if (m_t > m_timeCount) {
			m_t = 0f;
			m_needCameraParticle = false;
			m_cameraParticle.particleSystem.Stop();
		}
	}
	/// <summary>
	/// 开始粒子效果
	/// </summary>
	public void StartCameraParticle()
	{
		// Calling this while the effect is playing restarts the 3 s window.
		m_t = 0f;
		m_needCameraParticle = true;
		m_cameraParticle.particleSystem.Play();
	}

}
