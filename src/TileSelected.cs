using UnityEngine;

/// <summary>
/// The marker of the selected world-map tile; it blinks when a tile is chosen, then stays shown.
/// </summary>
public class TileSelected : MonoBehaviour
{
	public float blinkTime = 0.6f;
	public float blinkPeriod = 0.1f;

	private float m_blinkLeft;

	public bool isBlink()
	{
		return m_blinkLeft > 0f;
	}

	public void startBlink()
	{
		m_blinkLeft = blinkTime;
		GameUtils.SetVisible(gameObject, true);
	}

	void Update()
	{
		if (m_blinkLeft <= 0f)
			return;
		m_blinkLeft -= Time.deltaTime;
		// Shown and hidden by turns each blinkPeriod, and shown when the blink ends.
		GameUtils.SetVisible(gameObject, m_blinkLeft <= 0f || (int)(m_blinkLeft / blinkPeriod) % 2 == 0);
	}
}
