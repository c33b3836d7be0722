using UnityEngine;

namespace Prj303.Control
{
	/// <summary>
	/// Turns the UI layer's touches (SwfInput) into drags, pinches and releases without a move, and buffers the
	/// deltas that the camera controllers read each frame.
	/// </summary>
	public class TouchMgr
	{
		private static TouchMgr m_instance;

		public static TouchMgr getInstance()
		{
			if (m_instance == null)
				m_instance = new TouchMgr();
			return m_instance;
		}

		public bool bNoMoveRelease;
		public bool bStartDrag;

		// A finger must travel this many pixels from where it went down before it drags.
		private const float k_dragStartDis = 10f;
		// The drag delta is the mean of the last frames' moves, so a last still frame before the lift keeps the speed.
		private Vector2[] m_deltas = new Vector2[3];
		private int m_deltaIndex;

		private int m_frame = -1;
		private int m_newTouchNumber;
		private int m_lastTouchNumber;
		private bool m_moved;
		private Vector2 m_startPos;
		private Vector2 m_releasePos;
		private Vector2 m_buff;
		private Vector2 m_center;
		private float m_lastDis;
		private float m_scaleDis;
		private float m_timeScale = 1f;

		/// <summary>
		/// A new camera type starts from a fresh touch, so a gesture does not carry over to it.
		/// </summary>
		public void SetTouchType(int type)
		{
			m_moved = true;
			bStartDrag = false;
			bNoMoveRelease = false;
		}

		/// <summary>
		/// Reads the touches once a frame; later calls in the same frame keep what the first one buffered.
		/// </summary>
		public void Update()
		{
			if (m_frame == Time.frameCount)
				return;
			m_frame = Time.frameCount;
			m_lastTouchNumber = m_newTouchNumber;
			m_newTouchNumber = SwfInput.touchCount;
			m_buff = Vector2.zero;
			m_scaleDis = 0f;
			m_timeScale = 1f;
			if (m_newTouchNumber == 0)
			{
				bNoMoveRelease = m_lastTouchNumber > 0 && !m_moved;
				bStartDrag = false;
				return;
			}
			bNoMoveRelease = false;
			Touch t0 = SwfInput.GetTouch(0);
			// A touch that has just gone down starts a new gesture, also for a caller that does not see the lift.
			if (m_lastTouchNumber == 0 || t0.phase == TouchPhase.Began)
			{
				m_moved = false;
				m_startPos = t0.position;
				System.Array.Clear(m_deltas, 0, m_deltas.Length);
			}
			m_releasePos = t0.position;
			if (m_newTouchNumber == 1)
			{
				if (m_lastTouchNumber == 1)
				{
					m_deltas[m_deltaIndex++ % m_deltas.Length] = t0.deltaPosition;
					m_buff = (m_deltas[0] + m_deltas[1] + m_deltas[2]) / m_deltas.Length;
				}
				if (!bStartDrag && !m_moved && (t0.position - m_startPos).magnitude > k_dragStartDis)
					bStartDrag = m_moved = true;
				return;
			}
			// More than one finger is never a tap or a drag.
			m_moved = true;
			bStartDrag = false;
			Touch t1 = SwfInput.GetTouch(1);
			float dis = Vector2.Distance(t0.position, t1.position);
			m_center = (t0.position + t1.position) * 0.5f;
			if (m_lastTouchNumber >= 2)
			{
				m_scaleDis = dis - m_lastDis;
				if (m_lastDis > 0f)
					m_timeScale = dis / m_lastDis;
			}
			m_lastDis = dis;
		}

		public float getMoveX()
		{
			return m_buff.x;
		}

		public float getMoveY()
		{
			return m_buff.y;
		}

		public float getThisTimeScale()
		{
			return m_timeScale;
		}

		public Vector2 GetReleasePos()
		{
			return m_releasePos;
		}

		public float GetBuffX()
		{
			return m_buff.x;
		}

		public float GetBuffY()
		{
			return m_buff.y;
		}

		public float GetBuffScaleDis()
		{
			return m_scaleDis;
		}

		public int GetNewTouchNumber()
		{
			return m_newTouchNumber;
		}

		public int GetLastTouchNumber()
		{
			return m_lastTouchNumber;
		}

		public Vector2 GetTwoTouchCenterPos()
		{
			return m_center;
		}
	}
}
