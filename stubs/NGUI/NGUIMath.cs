// stand-in for NGUI 2.x NGUIMath: the half-pixel offset Direct3D 9 players need
using System;
using UnityEngine;

public static class NGUIMath
{
	public static Vector3 ApplyHalfPixelOffset (Vector3 pos, Vector3 scale)
	{
		RuntimePlatform platform = Application.platform;
		// Unlike NGUI, WindowsEditor gets no offset.
		if (platform == RuntimePlatform.WindowsPlayer || platform == RuntimePlatform.WindowsWebPlayer)
		{
			if (Math.Round(scale.x) == Math.Round(scale.x * 0.5f) * 2) pos.x = pos.x - 0.5f;
			if (Math.Round(scale.y) == Math.Round(scale.y * 0.5f) * 2) pos.y = pos.y + 0.5f;
		}
		return pos;
	}
}
