/*
 * Turns a 1-based item number into the panel's 0..1 drag amount. For example, with 3 items, pos 2
 * gives (2-1)/2 = 0.5. With fewer than two items it does not scroll, but isUse is still set.
 */
using UnityEngine;

//拖动列表滑到第几页(列表里一项一页), 只滑一次
public class UISlidePosition : MonoBehaviour
{
	public bool isUse = false;

	public void setNowPos(int pos)
	{
		isUse = true;
		int count = GetComponentInChildren<UIGrid>().transform.childCount;
		if (count > 1)
		{
			GetComponent<UIDraggablePanel>().SetDragAmount((pos - 1) / (float)(count - 1), 0f, true);
		}
	}
}
