using System;
using UnityEngine;

/// <summary>
/// The marker of the selected world-map tile; it blinks when a tile is chosen.
/// </summary>
public class TileSelected : MonoBehaviour
{
	public bool isBlink()
	{
		throw new NotImplementedException();
	}

	public void startBlink()
	{
		throw new NotImplementedException();
	}
}
