// stand-in for NGUI 2.x UITable: lays its children out in rows of `columns`, each as big as its widgets
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;
	bool mStarted;

	void Start () { mStarted = true; Reposition(); }

	void LateUpdate ()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public void Reposition ()
	{
		if (!mStarted) { repositionNow = true; return; }
		float x = 0f, y = 0f, rowHeight = 0f;
		int col = 0;
		foreach (Transform t in NGUITools.Children(transform, hideInactive, sorted))
		{
			// NGUI 2.x 的控件像素大小就是它的 localScale
			Vector2 size = Vector2.zero;
			foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
			{
				size.x = Mathf.Max(size.x, w.transform.localScale.x);
				size.y = Mathf.Max(size.y, w.transform.localScale.y);
			}
			float py = y + padding.y;
			t.localPosition = new Vector3(x + padding.x, direction == Direction.Down ? -py : py, t.localPosition.z);
			// x grows by each cell's own width; NGUI instead sizes each column by its widest cell,
			// keeping columns aligned.
			x += size.x + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, size.y + padding.y * 2f);
			if (columns > 0 && ++col >= columns) { col = 0; x = 0f; y += rowHeight; rowHeight = 0f; }
		}
	}
}
