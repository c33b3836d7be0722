using UnityEngine;

/// <summary>
/// A marching troop on the world map.
/// </summary>
public class Troop : MonoBehaviour
{
	public long m_id;
	public Vector2 m_from;
	public Vector2 m_to;
	private float m_startTime;
	private float m_endTime;

	// Start and end are seconds from now on the game's clock; a march under way has a start below 0.
	public void StartMarch(long id, Vector2 from, Vector2 to, float startTime, float endTime)
	{
		m_id = id;
		m_from = from;
		m_to = to;
		m_startTime = Time.time + startTime;
		m_endTime = Time.time + endTime;
		Update();
	}

	public Vector2 GetCoordinate()
	{
		float t = m_endTime > m_startTime ? (Time.time - m_startTime) / (m_endTime - m_startTime) : 1f;
		return Vector2.Lerp(m_from, m_to, Mathf.Clamp01(t));
	}

	void Update()
	{
		Vector2 pos = WorldMapConfig.CoordinateToPos(GetCoordinate());
		Vector2 dir = WorldMapConfig.CoordinateToPos(m_to) - WorldMapConfig.CoordinateToPos(m_from);
		transform.position = new Vector3(pos.x, 0, pos.y);
		if (dir != Vector2.zero)
			transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.y));
	}
}
