using UnityEngine;

/// <summary>
/// Shakes the camera it is on: for m_shakeTime seconds after StartShake the camera is moved by a random
/// offset of up to m_amplitude each frame, and put back after.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
	public float m_shakeTime = 0.5f;
	public float m_amplitude = 0.05f;

	float m_t;
	Vector3 m_offset;

	public void StartShake()
	{
		m_t = m_shakeTime;
	}

	void LateUpdate()
	{
		transform.position -= m_offset;
		m_offset = Vector3.zero;
		if (m_t <= 0)
			return;
		m_t -= Time.deltaTime;
		if (m_t > 0)
			m_offset = Random.insideUnitSphere * m_amplitude;
		transform.position += m_offset;
	}
}
