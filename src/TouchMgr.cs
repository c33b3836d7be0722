using System;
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

		public void SetTouchType(int type)
		{
			throw new NotImplementedException();
		}

		public void Update()
		{
			throw new NotImplementedException();
		}

		public float getMoveX()
		{
			throw new NotImplementedException();
		}

		public float getMoveY()
		{
			throw new NotImplementedException();
		}

		public float getThisTimeScale()
		{
			throw new NotImplementedException();
		}

		public Vector2 GetReleasePos()
		{
			throw new NotImplementedException();
		}

		public float GetBuffX()
		{
			throw new NotImplementedException();
		}

		public float GetBuffY()
		{
			throw new NotImplementedException();
		}

		public float GetBuffScaleDis()
		{
			throw new NotImplementedException();
		}

		public int GetNewTouchNumber()
		{
			throw new NotImplementedException();
		}

		public int GetLastTouchNumber()
		{
			throw new NotImplementedException();
		}

		public Vector2 GetTwoTouchCenterPos()
		{
			throw new NotImplementedException();
		}
	}
}
