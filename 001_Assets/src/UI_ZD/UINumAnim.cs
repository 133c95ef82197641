/*
 * Each frame drifts the label up 60 and sideways 30 units per second; for a crit it also shrinks
 * from double size to its start size within 0.2 s.
 */
using UnityEngine;

//战斗飘字: 向上飘并往左或右散开, 暴击先放大再缩回
public class UINumAnim : MonoBehaviour
{
	private int mDirection = 0;		//1向右 其他向左
	private int mEffectType = 0;	//1暴击
	private float mStartTime;
	private Vector3 mInitScale;

	void Start()
	{
		mStartTime = Time.time;
		mInitScale = transform.localScale;
	}

	void Update()
	{
		float x = mDirection == 1 ? 30f : -30f;
		transform.localPosition += new Vector3(x, 60f, 0f) * Time.deltaTime;
		if (mEffectType == 1)
		{
			float t = Time.time - mStartTime;
			// At t = 0.1 s the factor is 2 − 0.1 × 5 = 1.5; from 0.2 s on it stays 1.
			transform.localScale = mInitScale * (t < 0.2f ? 2f - t * 5f : 1f);
		}
	}

	public void setDirection(int direction)
	{
		mDirection = direction;
	}

	public void setEffectType(int type)
	{
		mEffectType = type;
	}
}
