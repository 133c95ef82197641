// stand-in for NGUI 2.x UIGrid: lays its children out in cells of cellWidth x cellHeight, maxPerLine to a line
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;
	public bool hideInactive = true;
	bool mStarted;

	void Start () { mStarted = true; Reposition(); }

	void Update ()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	/// <summary>
	/// Unlike NGUI's UIGrid, this stub does not refresh a parent UIDraggablePanel's scroll bars
	/// after laying out.
	/// </summary>
	public void Reposition ()
	{
		if (!mStarted) { repositionNow = true; return; }
		int x = 0, y = 0;
		foreach (Transform t in NGUITools.Children(transform, hideInactive, sorted))
		{
			float z = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}
