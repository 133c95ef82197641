// stand-in for NGUI 2.x UIPanel (with the later 2.x alpha): groups widgets, clips them to clipRange
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
