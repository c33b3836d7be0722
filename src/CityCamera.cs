using UnityEngine;

/// <summary>
/// The city's camera group script; it knows when the city's FTE camera animation runs.
/// </summary>
public class CityCamera : MonoBehaviour
{
	public static bool m_isInFteAni;

	public void OnFTEAniStart()
	{
		m_isInFteAni = true;
	}

	public void OnFTEAniEnd()
	{
		m_isInFteAni = false;
	}
}
