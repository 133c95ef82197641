// stand-in for NGUI 2.x UIScrollBar: a scroll value and a bar size, both 0..1
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	float mScroll;
	float mSize = 1f;

	public float scrollValue
	{
		get { return mScroll; }
		set { mScroll = Mathf.Clamp01(value); }
	}

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}
