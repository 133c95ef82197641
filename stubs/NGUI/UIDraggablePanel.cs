// stand-in for NGUI 2.x UIDraggablePanel (with the game's Drag()): a scroll view; keeps its drag amount and scroll bars
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	Vector2 mDragAmount;
	bool mPressed;

	public void Press (bool pressed) { mPressed = pressed; }

	// 本地修改: 不带位移的拖动, 内容回到面板内 (这里没有边界可量, 只刷新滚动条)
	public void Drag () { UpdateScrollbars(true); }

	public void SetDragAmount (float x, float y, bool updateScrollbars)
	{
		mDragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition ()
	{
		SetDragAmount(0f, 0f, true);
	}

	public void UpdateScrollbars (bool recalculateBounds)
	{
		if (horizontalScrollBar != null) horizontalScrollBar.scrollValue = mDragAmount.x;
		if (verticalScrollBar != null) verticalScrollBar.scrollValue = mDragAmount.y;
	}
}
