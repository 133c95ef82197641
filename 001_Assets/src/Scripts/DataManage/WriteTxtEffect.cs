/*
 * Typewriter label: SetShowText shows the head at once and either starts revealing the text or
 * waits for StartUpdate. Update then adds one character every mSpeed seconds until the state
 * returns to 0.
 */
using UnityEngine;

//打字效果: 标题立即显示, 正文逐字显示(颜色标记整段跳过)
public class WriteTxtEffect : MonoBehaviour
{
	private UILabel mLabel;
	private string mHead = string.Empty;
	private string mText = string.Empty;
	private int mShowLen = 0;
	private int mState = 0;				//0显示完 1等待StartUpdate 2逐字显示中
	private float mLastTime = 0f;
	private float mSpeed = 0.05f;		//每个字的间隔(秒)

	void Awake()
	{
		mLabel = GetComponentInChildren<UILabel>();
	}

	void Update()
	{
		if (mState != 2 || Time.time - mLastTime < mSpeed)
		{
			return;
		}
		mLastTime = Time.time;
		// A color tag is revealed whole: for "[FF0000]ab" the first tick jumps past the tag and
		// shows "[FF0000]a".
		while (mShowLen < mText.Length && mText[mShowLen] == '[' && mText.IndexOf(']', mShowLen) > 0)
		{
			mShowLen = mText.IndexOf(']', mShowLen) + 1;
		}
		mShowLen = Mathf.Min(mShowLen + 1, mText.Length);
		mLabel.text = mHead + mText.Substring(0, mShowLen);
		if (mShowLen >= mText.Length)
		{
			mState = 0;
		}
	}

	//type: 2马上开始 其他等StartUpdate
	public void SetShowText(string head, string text, int type)
	{
		mHead = head;
		mText = text;
		mShowLen = 0;
		mLabel.text = head;
		// Any type other than 2 waits for StartUpdate.
		mState = type == 2 ? 2 : 1;
		mLastTime = Time.time;
	}

	public void StartUpdate()
	{
		if (mState == 1)
		{
			mState = 2;
		}
	}

	/// <summary>
	/// Returns the state: 0 finished, 1 waiting, 2 typing.
	/// </summary>
	public int GetShowIfFin()
	{
		return mState;
	}

	public void ShowAllText()
	{
		mShowLen = mText.Length;
		mLabel.text = mHead + mText;
		mState = 0;
	}

	public void ClearText()
	{
		mHead = string.Empty;
		mText = string.Empty;
		mShowLen = 0;
		mLabel.text = string.Empty;
		mState = 0;
	}
}
